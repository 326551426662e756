// Stand-in for HOTween's Tweener: moves named properties/fields of a target in plain linear steps.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener : ABSTweenComponent
	{
		readonly object target;
		readonly float duration;
		readonly List<KeyValuePair<string, object>> props;
		object[] from;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			props = parms.props;
			id = parms.id;
			onComplete = parms.onComplete;
		}

		internal override float Duration { get { return duration; } }

		internal override void GoTo(float t)
		{
			if (target is UnityEngine.Object o && o == null) { Kill(); return; }
			if (from == null)
			{
				from = new object[props.Count];
				for (int i = 0; i < props.Count; ++i) from[i] = Get(props[i].Key);
			}
			// The progress is linear whatever ease the parms named, unlike HOTween, which applies
			// the ease curve.
			float f = duration > 0 ? Mathf.Clamp01(t / duration) : 1f;
			for (int i = 0; i < props.Count; ++i) Set(props[i].Key, Lerp(from[i], props[i].Value, f));
		}

		static object Lerp(object a, object b, float f)
		{
			if (a is Vector3 v3) return Vector3.Lerp(v3, (Vector3)b, f);
			if (a is Vector2 v2) return Vector2.Lerp(v2, (Vector2)b, f);
			if (a is Color c) return Color.Lerp(c, (Color)b, f);
			if (a is float x) return x + (Convert.ToSingle(b) - x) * f;
			// Other types, such as int or Quaternion, snap to the end value at the finish, unlike
			// HOTween, which interpolates them.
			return f >= 1f ? b : a;
		}

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		object Get(string name)
		{
			var p = target.GetType().GetProperty(name, Flags);
			if (p != null) return p.GetValue(target);
			var fi = target.GetType().GetField(name, Flags);
			if (fi != null) return fi.GetValue(target);
			throw new ArgumentException("HOTween: " + target.GetType().Name + " has no property or field " + name);
		}

		void Set(string name, object value)
		{
			var p = target.GetType().GetProperty(name, Flags);
			if (p != null) { p.SetValue(target, value); return; }
			target.GetType().GetField(name, Flags).SetValue(target, value);
		}
	}
}
