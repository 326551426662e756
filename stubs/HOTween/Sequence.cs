// Stand-in for HOTween's Sequence: tweens and callbacks placed on one timeline, played with loops.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class Sequence : ABSTweenComponent
	{
		readonly List<KeyValuePair<float, ABSTweenComponent>> items = new List<KeyValuePair<float, ABSTweenComponent>>();
		readonly List<KeyValuePair<float, TweenDelegate.TweenCallback>> callbacks = new List<KeyValuePair<float, TweenDelegate.TweenCallback>>();
		int callbacksFired;
		float length;

		public float Insert(float p_time, ABSTweenComponent p_twMember)
		{
			// A member belongs to the sequence now and no longer runs on its own.
			HOTween.Remove(p_twMember);
			p_twMember.isPaused = false;
			int i = items.FindLastIndex(it => it.Key <= p_time) + 1;
			items.Insert(i, new KeyValuePair<float, ABSTweenComponent>(p_time, p_twMember));
			if (p_time + p_twMember.Duration > length) length = p_time + p_twMember.Duration;
			return length;
		}

		public void InsertCallback(float p_time, TweenDelegate.TweenCallback p_callback)
		{
			int i = callbacks.FindLastIndex(c => c.Key <= p_time) + 1;
			callbacks.Insert(i, new KeyValuePair<float, TweenDelegate.TweenCallback>(p_time, p_callback));
			if (i < callbacksFired) callbacksFired++;
			if (p_time > length) length = p_time;
		}

		internal override float Duration { get { return length; } }

		internal override void GoTo(float t)
		{
			foreach (var it in items)
				if (t >= it.Key && !it.Value.isKilled) it.Value.GoTo(t - it.Key);
			while (callbacksFired < callbacks.Count && callbacks[callbacksFired].Key <= t)
				callbacks[callbacksFired++].Value();
		}

		internal override void Rewind()
		{
			callbacksFired = 0;
		}
	}
}
