// Stand-in for Unity's AudioListener: nothing is heard headless; the pause switch is kept.
namespace UnityEngine
{
	public static class AudioListener
	{
		public static bool pause;
	}
}
