// Stand-in for Unity's Animator: no clips play; it records the triggers set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1;
		public List<string> triggers { get; } = new List<string>();
		public void SetTrigger(string name) => triggers.Add(name);
		public void Rebind() => triggers.Clear();
	}
}
