using Data;
using UnityEngine;

/// <summary>
/// For returning players: moves each level's record from the key older versions kept it under,
/// "packageTables.packages.&lt;pack name&gt;.levelTables.levels.&lt;num&gt;", to its key now
/// (LevelValidator), then sets "validateLevelKeys".
/// </summary>
public static class LocalDataRestoration
{
	public static void Restore()
	{
		foreach (Package pack in DataContainer<Data.Root>.Data.packs)
		{
			foreach (Level level in pack.levels)
			{
				level.key = "packageTables.packages." + pack.name + ".levelTables.levels." + level.num;
				bool found = level.LoadContext();
				level.key = LevelValidator.KeyOf(pack, level);
				if (found)
					level.SaveContext();
				else
					level.LoadContext();
			}
		}

		PlayerPrefs.SetInt("validateLevelKeys", 1);
		PlayerPrefs.Save();
	}
}
