// Stand-in for Unity's UnityEngine.SceneManagement namespace: only imported by the game, nothing in it is used.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
