// Stand-in for Unity's Camera: a screen point becomes a ray straight into the scene.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Ray ScreenPointToRay(Vector3 pos) => new Ray(pos, Vector3.forward);
	}
}
