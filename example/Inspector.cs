using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The Unity inspector's part: `set &lt;object&gt; &lt;field&gt; &lt;value&gt;` sets a serialized field of a component on
/// that object under the front window, and in the window's scene/popup as authored, so it stays when it is made again;
/// the field may be reached through a list, as a component's own inspector shows it (`basicPacks[1].isLive`).
/// `call &lt;object&gt; &lt;method&gt;` presses a component's public method without parameters, as the inspector's button does.
/// </summary>
public static class Inspector
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static string Set(string args)
	{
		string[] a = args.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length < 3) return "Error: set <object> <field> <value>\n";
		GameObject window = Scene.FrontWindow();
		GameObject go = window == null ? null : Engine.Find(window, a[0]);
		if (go == null) return "Error: no object named " + a[0] + "\n";
		GameObject authored = Authored(window, go.transform);
		string[] path = a[1].Split('.');
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			object owner = mb;
			for (int i = 0; owner != null && i < path.Length - 1; i++) owner = Element(owner, path[i]);
			FieldInfo f = owner == null ? null : Field(owner.GetType(), path[path.Length - 1]);
			if (f == null || !(f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField)))) continue;
			object v;
			try { v = f.FieldType.IsEnum ? Enum.Parse(f.FieldType, a[2], true) : Convert.ChangeType(a[2], f.FieldType, CultureInfo.InvariantCulture); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
			{
				return "Error: " + a[2] + " is not a " + f.FieldType.Name + "\n";
			}
			f.SetValue(owner, v);
			MonoBehaviour twin = authored == null || path.Length > 1 ? null : Array.Find(authored.GetComponents<MonoBehaviour>(), c => c.GetType() == mb.GetType());
			if (twin != null) f.SetValue(twin, v);
			return a[0] + " " + mb.GetType().Name + "." + a[1] + " = " + v + "\n";
		}
		return "Error: no serialized field " + a[1] + " on " + a[0] + "\n";
	}

	public static string Call(string objectName, string method)
	{
		GameObject window = Scene.FrontWindow();
		GameObject go = window == null ? null : Engine.Find(window, objectName);
		if (go == null) return "Error: no object named " + objectName + "\n";
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes);
			if (m == null) continue;
			m.Invoke(mb, null);
			return objectName + " " + mb.GetType().Name + "." + method + "()\n";
		}
		return "Error: no public method " + method + "() on " + objectName + "\n";
	}

	/// <summary>A field of the inspector's (public or [SerializeField]) of that type or a base below the engine's.</summary>
	static FieldInfo Field(Type type, string name)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, Fields);
			if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) return f;
		}
		return null;
	}

	/// <summary>The value of `field` or the element of `field[i]` (null when there is none).</summary>
	static object Element(object owner, string segment)
	{
		int b = segment.IndexOf('[');
		FieldInfo f = Field(owner.GetType(), b < 0 ? segment : segment.Substring(0, b));
		object v = f == null ? null : f.GetValue(owner);
		if (b < 0 || !(v is IList list)) return b < 0 ? v : null;
		return int.TryParse(segment.Substring(b + 1).TrimEnd(']'), out int i) && i >= 0 && i < list.Count ? list[i] : null;
	}

	/// <summary>The object at the same place in the window's template (Resources.Load of its name).</summary>
	static GameObject Authored(GameObject window, Transform t)
	{
		if (t == window.transform) return Resources.Load<GameObject>(window.name);
		GameObject p = Authored(window, t.parent);
		int i = 0;
		while (t.parent.GetChild(i) != t) i++;
		return p != null && i < p.transform.childCount && p.transform.GetChild(i).name == t.name ? p.transform.GetChild(i).gameObject : null;
	}
}
