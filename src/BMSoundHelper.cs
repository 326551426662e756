using UnityEngine;

/// <summary>
/// Sound switches kept in PlayerPrefs. Playing a clip is the engine's job; here Play only logs
/// what would be heard.
/// </summary>
public static class BMSoundHelper
{
	public static bool EnableSFX
	{
		get { return PlayerPrefs.GetInt("EnableSFX", 1) == 1; }
		set { PlayerPrefs.SetInt("EnableSFX", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static bool EnableBGM
	{
		get { return PlayerPrefs.GetInt("EnableBGM", 1) == 1; }
		set { PlayerPrefs.SetInt("EnableBGM", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static void Play(string name, bool autoRelease = true, float volume = 1f)
	{
		if (EnableSFX)
			Debug.Log("[sound] " + name);
	}
}
