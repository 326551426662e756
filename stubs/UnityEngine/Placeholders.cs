// Not part of Unity: blank stand-ins for the authored scenes and prefabs (DESIGN.md, "The engine stand-in").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The scene or prefab named N: an object N carrying the script named N or N+"Handler" (case ignored). Null
	/// serialized GameObject/component fields get blank children named after the field (arrays, lists: five; a field
	/// "&lt;other GameObject field&gt;_..." under that field's object), a game script already in the tree is shared, a
	/// GameObject field named like an enclosing object is that object.
	/// </summary>
	internal static class Placeholders
	{
		const int MaxDepth = 6, ArrayLength = 5;
		static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
		static Dictionary<string, Type> scripts;

		internal static void Clear() => templates.Clear();

		internal static GameObject Template(string name)
		{
			if (templates.TryGetValue(name, out GameObject go) && go) return go;
			go = new GameObject(name) { placeholder = true, asset = true };
			Type type = Script(name) ?? Script(name + "Handler");
			if (type != null) AddBlank(go, type, 0);
			return templates[name] = go;
		}

		static Type Script(string name)
		{
			if (scripts == null)
			{
				scripts = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
					foreach (Type t in types)
						if (t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract && !t.IsGenericTypeDefinition && !scripts.ContainsKey(t.Name))
							scripts[t.Name] = t;
				}
			}
			return scripts.TryGetValue(name, out Type type) ? type : null;
		}

		/// <summary>Plain components of the engine, 2D Toolkit and TextMesh Pro keep their values and are never filled or shared.</summary>
		static bool Outside(Type t) => t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("TMPro"))
			|| t.Name.StartsWith("tk2d") && t.Name != "tk2dUIScrollPage";

		internal static bool CanAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
			&& t != typeof(Transform) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

		internal static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name) { placeholder = true };
			go.transform.Attach(parent.transform);
			return go;
		}

		internal static Component AddBlank(GameObject go, Type type, int depth) =>
			Engine.AddComponent(go, type, c => { if (!Outside(type) && depth < MaxDepth) Fill(c, depth); });

		static void Fill(Component c, int depth)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.GetValue(c) != null || !(f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField)))) continue;
					Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (et != null)
					{
						bool objects = et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et);
						IList list = ft.IsArray ? Array.CreateInstance(et, objects ? ArrayLength : 0) : (IList)Activator.CreateInstance(ft);
						for (int i = 0; objects && i < ArrayLength; i++)
						{
							object e = Make(c.gameObject, f.Name, et, depth, false);
							if (ft.IsArray) list[i] = e; else list.Add(e);
						}
						f.SetValue(c, list);
					}
					else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
						f.SetValue(c, Make(Under(c, t, f.Name), f.Name, ft, depth, true));
				}
		}

		/// <summary>Where a field's blank child goes: a field named "&lt;other GameObject field&gt;_..." under that field's object.</summary>
		static GameObject Under(Component c, Type t, string field)
		{
			int cut = field.IndexOf('_');
			FieldInfo other = cut > 0 ? t.GetField(field.Substring(0, cut), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
			return other != null && other.GetValue(c) is GameObject go && go ? go : c.gameObject;
		}

		/// <summary>The value of a GameObject/component field: an enclosing object or shared script, else a blank child.</summary>
		static object Make(GameObject owner, string field, Type type, int depth, bool single)
		{
			if (single)
			{
				GameObject top = owner;
				for (Transform p = owner.transform; p != null && p.gameObject.placeholder; p = p.parent)
				{
					top = p.gameObject;
					if (type == typeof(GameObject) && string.Equals(p.gameObject.name, field, StringComparison.OrdinalIgnoreCase)) return top;
				}
				if (typeof(MonoBehaviour).IsAssignableFrom(type) && !Outside(type))
					foreach (GameObject g in Engine.Subtree(top))
						foreach (Component k in g.components)
							if (type.IsInstanceOfType(k) && k) return k;
			}
			// A prefab can't hold a scene's script: such a field stays empty unless that scene is the tree itself.
			if (typeof(IGameScene).IsAssignableFrom(type)) return null;
			GameObject child = Child(owner, field);
			if (type == typeof(GameObject)) return child;
			if (type == typeof(Transform)) return child.transform;
			return CanAdd(type) ? AddBlank(child, type, depth + 1) : null;
		}
	}
}
