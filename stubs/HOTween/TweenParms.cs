// Stand-in for HOTween's TweenParms: the fluent settings of a tween (target values, id, ease, completion).
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal object id;
		internal EaseType ease = EaseType.EaseOutQuad;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endVal)
		{
			props.Add(new KeyValuePair<string, object>(propName, endVal));
			return this;
		}

		public TweenParms Id(object id)
		{
			this.id = id;
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		/// <summary>
		/// Amplitude and period are ignored here; HOTween uses them to shape elastic and similar
		/// eases.
		/// </summary>
		public TweenParms Ease(EaseType easeType, float amplitude, float period)
		{
			ease = easeType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}
	}
}
