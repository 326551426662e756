using UnityEngine;

/// <summary>
/// The app's version and the version the player first installed (kept from the first run).
/// </summary>
public static class VersionManager
{
	public static string CurrentVersion = "1.3.0";

	/// <summary>The version code of the first run, e.g. 10202 for "1.2.2".</summary>
	public static int iInstalledVersion
	{
		get
		{
			if (!PlayerPrefs.HasKey("installedVersion"))
			{
				PlayerPrefs.SetInt("installedVersion", VersionStr2Int(CurrentVersion));
				PlayerPrefs.Save();
			}
			return PlayerPrefs.GetInt("installedVersion");
		}
	}

	/// <summary>True when the player first installed a version older than this one.</summary>
	public static bool IsOldPlayer
	{
		get { return iInstalledVersion < VersionStr2Int(CurrentVersion); }
	}

	/// <summary>"1.2.2" -> 10202: two digits each for the minor and patch numbers.</summary>
	public static int VersionStr2Int(string version)
	{
		int code = 0;
		string[] parts = version.Split('.');
		for (int i = 0; i < 3; i++)
			code = code * 100 + (i < parts.Length ? int.Parse(parts[i]) : 0);
		return code;
	}
}
