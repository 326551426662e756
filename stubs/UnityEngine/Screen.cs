// Stand-in for Unity's Screen: a fixed portrait phone screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 720, height = 1280;
	}
}
