// Stand-in for the maker's Share helper: prints the feedback mail the device would compose.
using UnityEngine;

public static class Share
{
	public static void SendFeedback()
	{
		Debug.Log("Device: compose feedback mail (device locale " + NativeInterface.GetCurrentLocaleID() + ")");
	}
}
