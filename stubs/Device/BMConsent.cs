// Stand-in for the maker's consent helper BMConsent: prints the ad opt-out settings the device would show.
using UnityEngine;

public static class BMConsent
{
	public static void ShowOptOutAdsSetting(object callback)
	{
		Debug.Log("Device: show ad personalisation opt-out settings");
	}
}
