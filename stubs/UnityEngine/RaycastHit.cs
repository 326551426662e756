// Stand-in for Unity's RaycastHit: what a Physics.Raycast hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider == null ? null : collider.transform;
		public Vector3 point { get; internal set; }
	}
}
