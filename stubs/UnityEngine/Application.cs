// Stand-in for Unity's Application: quitting ends the run (Engine.QuitRequested); URLs are printed.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying = true;
		public static int targetFrameRate = -1;
		public static void OpenURL(string url) => Debug.Log("[Device] open URL " + url);
		public static void Quit() => Engine.Quit();
	}
}
