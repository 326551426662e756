// Stand-in for UnityEngine.Object: the base of engine objects; a destroyed object compares equal to null.
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get => objectName; set => objectName = value; }

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		/// <summary>Destroyed at the end of the frame (after t seconds of game time when t > 0).</summary>
		public static void Destroy(Object obj, float t = 0) => Engine.DestroyLater(obj, t);
		public static void DestroyImmediate(Object obj) { if ((object)obj != null) Engine.Kill(obj); }
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>A live copy of the object (a component: of its object, returning the copy's component).</summary>
		public static T Instantiate<T>(T original, Transform parent = null) where T : Object
		{
			if (original is GameObject go) return (T)(Object)Engine.Clone(go, parent);
			Component c = (Component)(Object)original;
			GameObject copy = Engine.Clone(c.gameObject, parent);
			return (T)(Object)copy.components[c.gameObject.components.IndexOf(c)];
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.Objects())
				if (go.activeInHierarchy && go.Has<T>() is T t) return t;
			return null;
		}
	}
}
