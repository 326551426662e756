// Stand-in for HOTween's HOTween: starts tweens and runs them on game time from a hidden object's Update.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public class HOTween : MonoBehaviour
	{
		static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();
		static HOTween runner;

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			var tw = new Tweener(p_target, p_duration, p_parms);
			tw.Play();
			return tw;
		}

		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
		{
			return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
		}

		/// <summary>Completes the running tweens with that id; returns how many.</summary>
		public static int Complete(object p_id)
		{
			var hits = running.FindAll(t => Equals(t.id, p_id));
			hits.ForEach(t => t.Complete());
			return hits.Count;
		}

		internal static void Add(ABSTweenComponent tw)
		{
			if (runner == null)
			{
				// A new runner means the previous one went with the objects of an engine reset.
				running.Clear();
				runner = new GameObject("HOTween").AddComponent<HOTween>();
				DontDestroyOnLoad(runner.gameObject);
			}
			if (!running.Contains(tw)) running.Add(tw);
		}

		internal static void Remove(ABSTweenComponent tw)
		{
			running.Remove(tw);
		}

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (var tw in running.ToArray())
				if (tw.Advance(dt)) running.Remove(tw);
		}
	}
}
