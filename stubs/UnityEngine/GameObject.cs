// Stand-in for Unity's GameObject: a named object with a Transform and components, active or not.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		/// <summary>placeholder: stands for authored scene/prefab data (see Placeholders); asset: a template that never runs.</summary>
		internal bool placeholder, asset;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.Register(this);
		}

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active != value) Engine.ChangeActive(this, () => active = value);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => Engine.AddComponent(this, type, null);

		/// <summary>The first component of type T; on a placeholder a blank T is added on first request.</summary>
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			Component found = components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);
			return found != null || !placeholder || !Placeholders.CanAdd(type) ? found : Placeholders.AddBlank(this, type, 0);
		}
		internal T Has<T>() => components.OfType<T>().FirstOrDefault(c => (c as Object));
		public T[] GetComponents<T>() => components.Where(c => c).OfType<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
			Engine.Subtree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

		/// <summary>Calls the method on every script of this active object (a method without parameters is called without value).</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (activeInHierarchy && !Engine.Send(this, methodName, value))
				Debug.LogError($"SendMessage {methodName} has no receiver! ({name})");
		}
	}
}
