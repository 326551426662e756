using System;
using UnityEngine;

/// <summary>Small helpers on the data and on PlayerPrefs.</summary>
public static class AccessOpt
{
	/// <summary>
	/// The level after (packIdx, levelIdx): the next pack's first after a pack's last; past the
	/// last level of the last pack there is none, so that last level itself.
	/// </summary>
	public static Vector2 GetSafeNextLevel(int packIdx, int levelIdx)
	{
		Data.Package[] packs = DataContainer<Data.Root>.Data.packs;
		packIdx = Math.Clamp(packIdx, 0, packs.Length - 1);
		if (levelIdx + 1 < packs[packIdx].levels.Length)
			return new Vector2(packIdx, Math.Max(levelIdx + 1, 0));
		if (packIdx + 1 < packs.Length)
			return new Vector2(packIdx + 1, 0);
		return new Vector2(packIdx, packs[packIdx].levels.Length - 1);
	}

	/// <summary>True the first time key is asked, false after (kept in PlayerPrefs).</summary>
	public static bool OnlyOnce(string key)
	{
		if (PlayerPrefs.GetInt("onlyOnce." + key, 0) == 1)
			return false;
		PlayerPrefs.SetInt("onlyOnce." + key, 1);
		PlayerPrefs.Save();
		return true;
	}

	public static byte[][] CopyJagged(byte[][] source)
	{
		return Array.ConvertAll(source, a => (byte[])a.Clone());
	}
}
