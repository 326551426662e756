// Stand-in for the maker's native (Android) bridge NativeInterface: answers the locale from the machine's
// culture and prints the store page it would open.
using System.Globalization;
using UnityEngine;

public static class NativeInterface
{
	/// <summary>The device locale as Android writes it ("en_US"); Android's default when the culture has none.</summary>
	public static string GetCurrentLocaleID()
	{
		string name = CultureInfo.CurrentCulture.Name;
		return string.IsNullOrEmpty(name) ? "en_US" : name.Replace('-', '_');
	}

	/// <summary>appId null: this app's own page.</summary>
	public static void OpenStore(string appId)
	{
		Debug.Log("Device: open store page " + (appId == null ? "of this app" : "market://details?id=" + appId));
	}
}
