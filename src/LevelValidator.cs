using Data;

/// <summary>Sets each level's key from its pack and number: Director.LEVEL_KEYS[pack.num] + "." + num.</summary>
public static class LevelValidator
{
	public static void ValidateKey(Package pack)
	{
		foreach (Level level in pack.levels)
			level.key = KeyOf(pack, level);
	}

	public static string KeyOf(Package pack, Level level)
	{
		string prefix = pack.num < Director.LEVEL_KEYS.Length ? Director.LEVEL_KEYS[pack.num] : pack.name;
		return prefix + "." + level.num;
	}
}
