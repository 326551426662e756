// Not part of Unity: the headless engine's driver (frame loop, messages, objects) and its control surface.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), (MethodInfo, Type)[]> methods = new Dictionary<(Type, string), (MethodInfo, Type)[]>();

		public static bool QuitRequested { get; private set; }

		/// <summary>Drops every object, clears time, input and caches; PlayerPrefs now live in that file.</summary>
		public static void Reset(string prefsPath)
		{
			PlayerPrefs.Open(prefsPath);
			foreach (GameObject go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
			objects.Clear();
			behaviours.Clear();
			doomed.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			Input.Clear();
			Placeholders.Clear();
			QuitRequested = false;
		}

		public static void RunSeconds(float seconds) => Step(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-3)));

		/// <summary>Runs frames: input, Start, Update, coroutines, LateUpdate, end-of-frame coroutines, destroys.</summary>
		public static void Step(int frames = 1)
		{
			for (int f = 0; f < frames; f++)
			{
				Time.frameCount++;
				// Time moves by exactly FrameTime each frame, so frame 60 is at 1 second; in
				// Unity, frame lengths vary.
				Time.time = Time.frameCount * FrameTime;
				Input.Frame();
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled)
					{
						mb.started = true;
						if (Invoke(mb, "Start", null, out _) is IEnumerator routine) mb.StartCoroutine(routine);
					}
				Each("Update");
				Coroutines(false);
				Each("LateUpdate");
				Coroutines(true);
				foreach (var d in doomed.ToArray())
					if (d.at <= Time.time + 1e-4f) { doomed.Remove(d); Kill(d.obj); }
			}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Invoke(mb, message, null, out _);
		}

		static void Coroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				foreach (Coroutine co in mb.coroutines.ToArray())
				{
					if (co.Ready(endOfFrame) && !mb.destroyed)
						try { co.Advance(); }
						catch (Exception e) { co.done = true; Report(e); }
					if (co.done) mb.coroutines.Remove(co);
				}
		}

		public static void SendPause(bool paused) => ToAll("OnApplicationPause", paused);

		internal static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			ToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		static void ToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Invoke(mb, message, arg, out _);
		}

		// ---- objects and components ----

		internal static void Register(GameObject go) => objects.Add(go);
		internal static IEnumerable<GameObject> Objects() => objects.ToArray().Where(g => !g.destroyed);

		internal static List<GameObject> Subtree(GameObject root)
		{
			var list = new List<GameObject>();
			void Walk(Transform t) { list.Add(t.gameObject); foreach (Transform c in t.children) Walk(c); }
			Walk(root.transform);
			return list;
		}

		/// <summary>Adds a component; fill (when given) runs on it before its Awake.</summary>
		internal static Component AddComponent(GameObject go, Type type, Action<Component> fill)
		{
			var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
			c.gameObject = go;
			type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes).Invoke(c, null);
			go.components.Add(c);
			fill?.Invoke(c);
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (go.activeInHierarchy) Wake(mb);
			}
			return c;
		}

		/// <summary>Applies a change and sends Awake/OnEnable or OnDisable where the active state flipped.</summary>
		internal static void ChangeActive(GameObject go, Action change)
		{
			List<GameObject> tree = Subtree(go);
			bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				if (g.activeInHierarchy == before[i]) continue;
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
				{
					if (g.activeInHierarchy != !before[i] || mb.destroyed) break;
					if (!before[i]) Wake(mb);
					else
					{
						mb.StopAllCoroutines();
						if (mb.awoken && mb.enabled) Message(mb, "OnDisable");
					}
				}
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, "OnEnable");
		}

		internal static void DestroyLater(Object obj, float t)
		{
			if ((object)obj != null && !obj.destroyed) doomed.Add((obj, Time.time + t));
		}

		internal static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = Subtree(go);
				foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) Kill(c);
				go.transform.Attach(null);
				foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); }
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Message(mb, "OnDisable");
					if (mb.awoken) Message(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
				c.destroyed = true;
				if (!c.gameObject.destroyed) c.gameObject.components.Remove(c);
			}
			else obj.destroyed = obj is not Transform;
		}

		/// <summary>Object.Instantiate: a copy of the tree with every field copied (references inside the tree point into the copy), then Awake/OnEnable.</summary>
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<object, object>();
			// The copy is built under an inactive root, so no message goes out before every field is in place.
			GameObject Copy(GameObject src, Transform under)
			{
				var go = new GameObject(src.name) { placeholder = src.placeholder, asset = under == null };
				go.transform.Attach(under);
				map[src] = go;
				if (!src.activeSelf) go.SetActive(false);
				Transform s = src.transform, t = go.transform;
				map[s] = t;
				t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
				foreach (Component c in src.components)
					if (!(c is Transform) && c) map[c] = AddComponent(go, c.GetType(), null);
				foreach (Transform child in s.children) Copy(child.gameObject, t);
				return go;
			}
			GameObject root = Copy(original, null);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			root.name = original.name + "(Clone)";
			ChangeActive(root, () => { root.asset = false; root.transform.Attach(parent); });
			return root;
		}

		/// <summary>
		/// Every instance field is copied, private and unserialized ones too. Arrays and
		/// List&lt;T&gt; get new containers whose elements are remapped into the copy, and any
		/// other reference, such as a Dictionary, is shared with the original. Unity's Instantiate
		/// copies only serialized fields and copies serializable classes by value.
		/// </summary>
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			object Map(object v) => v is Object o && map.TryGetValue(o, out object m) ? m : v;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(src);
					if (v is Array a)
					{
						var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
						for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i)), i);
						v = copy;
					}
					else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						var copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) copy.Add(Map(e));
						v = copy;
					}
					f.SetValue(dst, Map(v));
				}
			if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
		}

		// ---- messages ----

		/// <summary>Calls the named method (private ones too) with arg, or without it when it takes no parameter.</summary>
		internal static object Invoke(object target, string name, object arg, out bool found)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out var ms))
			{
				var list = new List<(MethodInfo, Type)>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1)
							list.Add((m, m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null));
				methods[(type, name)] = ms = list.ToArray();
			}
			// A method taking the value (preferred when there is one), else one without parameters.
			MethodInfo method = null;
			bool withArg = false;
			foreach (var (m, p) in ms)
				if (p == null ? method == null || withArg && arg == null : (method == null || arg != null) && (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg)))
				{ method = m; withArg = p != null; }
			found = method != null;
			if (method == null) return null;
			try { return method.Invoke(target, withArg ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		internal static void Message(MonoBehaviour mb, string name) => Invoke(mb, name, null, out _);

		/// <summary>Sends to every script of the object; false when none has the method.</summary>
		internal static bool Send(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (!mb.destroyed) { Invoke(mb, name, arg, out bool found); any |= found; }
			return any;
		}

		static void Report(Exception e) =>
			Debug.LogException(e);

		// ---- looking at the screen ----

		/// <summary>First active object named name (name#k: the k-th) under root, root included, depth first.</summary>
		public static GameObject Find(GameObject root, string name)
		{
			if (root == null) return null;
			int k = 1, hash = name.LastIndexOf('#');
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) name = name.Substring(0, hash);
			else k = 1;
			return Subtree(root).Where(g => g.activeInHierarchy && g.name == name).Skip(k - 1).FirstOrDefault();
		}

		/// <summary>
		/// What is on screen under root: the active objects, indented, with label text, sprite name, colour (when not
		/// white) and [button]; deeper objects showing nothing of their own (and having nothing shown under them) are left out.
		/// </summary>
		public static string Describe(GameObject root)
		{
			var sb = new StringBuilder();
			bool Walk(Transform t, int depth)
			{
				if (!t.gameObject.activeInHierarchy) return false;
				var line = new StringBuilder();
				bool shows = depth <= 1;
				foreach (Component c in t.gameObject.components)
				{
					if (Get(c, "color") is Color clear && clear.a == 0) continue;
					string text = Get(c, "text") as string, sprite = Get(c, "spriteName") as string;
					if (text != null) line.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
					if (!string.IsNullOrEmpty(sprite)) line.Append(" sprite:").Append(sprite);
					if (Get(c, "color") is Color color && color != Color.white) line.Append(' ').Append(color);
					if (c.GetType().Name == "tk2dUIItem") line.Append(" [button]");
					shows |= text != null || line.Length > 0 || c is Collider;
				}
				int at = sb.Length;
				sb.Append(' ', depth * 2).Append(t.gameObject.name).Append(line).Append('\n');
				foreach (Transform child in t.children) shows |= Walk(child, depth + 1);
				if (!shows) sb.Length = at;
				return shows;
			}
			if (root != null) Walk(root.transform, 0);
			return sb.ToString();
		}

		static object Get(Component c, string member) =>
			c is Transform ? null : c.GetType().GetProperty(member)?.GetValue(c) ?? c.GetType().GetField(member)?.GetValue(c);
	}
}
