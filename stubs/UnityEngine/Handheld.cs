// Stand-in for Unity's Handheld: the device's activity indicator (nothing shows headless).
namespace UnityEngine
{
	public static class Handheld
	{
		public static void StopActivityIndicator() { }
	}
}
