using Data;

/// <summary>Loads or saves the records of every pack and level and the save data.</summary>
public static class ContextPool
{
	public static void LoadAllContext()
	{
		Data.Root root = DataContainer<Data.Root>.Data;
		foreach (Package pack in root.packs)
		{
			pack.LoadContext();
			foreach (Level level in pack.levels)
				level.LoadContext();
		}
		root.savedata.LoadContext();
	}

	public static void SaveAllContext()
	{
		Data.Root root = DataContainer<Data.Root>.Data;
		foreach (Package pack in root.packs)
		{
			pack.SaveContext();
			foreach (Level level in pack.levels)
				level.SaveContext();
		}
		root.savedata.SaveContext();
	}
}
