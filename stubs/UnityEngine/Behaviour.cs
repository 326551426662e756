// Stand-in for Unity's Behaviour: a component that can be enabled (OnEnable/OnDisable follow it).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy && mb.awoken)
					Engine.Message(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
	}
}
