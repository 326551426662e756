// Stand-in for Unity's Physics: a ray hits the collider under the simulated pointer (see Input.SimulatePointer).
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			hit = default;
			Collider c = Input.ColliderUnderPointer();
			if (c == null) return false;
			hit.collider = c;
			hit.point = c.transform.position;
			return true;
		}
	}
}
