using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The Unity inspector's part: `set &lt;object&gt; &lt;field&gt; &lt;value&gt;` sets a serialized field of a component on
/// that object under the front window, and in the window's scene/popup as authored, so it stays when it is made again.
/// </summary>
public static class Inspector
{
	public static string Set(string args)
	{
		string[] a = args.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length < 3) return "Error: set <object> <field> <value>\n";
		GameObject window = Scene.FrontWindow();
		GameObject go = window == null ? null : Engine.Find(window, a[0]);
		if (go == null) return "Error: no object named " + a[0] + "\n";
		GameObject authored = Authored(window, go.transform);
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				FieldInfo f = t.GetField(a[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f == null || !(f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField)))) continue;
				object v;
				try { v = f.FieldType.IsEnum ? Enum.Parse(f.FieldType, a[2], true) : Convert.ChangeType(a[2], f.FieldType, CultureInfo.InvariantCulture); }
				catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
				{
					return "Error: " + a[2] + " is not a " + f.FieldType.Name + "\n";
				}
				f.SetValue(mb, v);
				MonoBehaviour twin = authored == null ? null : Array.Find(authored.GetComponents<MonoBehaviour>(), c => c.GetType() == mb.GetType());
				if (twin != null) f.SetValue(twin, v);
				return a[0] + " " + t.Name + "." + f.Name + " = " + v + "\n";
			}
		return "Error: no serialized field " + a[1] + " on " + a[0] + "\n";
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
