// Stand-in for Unity's Collider: makes its object hittable by the pointer (mouse messages, Physics.Raycast).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
}
