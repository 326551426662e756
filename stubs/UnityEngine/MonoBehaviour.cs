// Stand-in for Unity's MonoBehaviour: a script whose messages (Awake, Start, Update, ...) the engine sends by reflection.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's MonoBehaviour also has Invoke, InvokeRepeating, CancelInvoke and a StopCoroutine
	/// taking an IEnumerator; this stub has none of them.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

		public Coroutine StartCoroutine(string methodName) =>
			StartCoroutine(Engine.Invoke(this, methodName, null, out _) as IEnumerator, methodName);

		public Coroutine StartCoroutine(string methodName, object value) =>
			StartCoroutine(Engine.Invoke(this, methodName, value, out _) as IEnumerator, methodName);

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine, methodName);
			coroutines.Add(co);
			co.Advance();
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.done = true;
			coroutines.Remove(routine);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.methodName == methodName) StopCoroutine(co);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines) co.done = true;
			coroutines.Clear();
		}
	}
}
