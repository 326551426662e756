using System.Linq;
using Data;

/// <summary>Progress over all packs, and opening the packs that stars unlock.</summary>
public static class PackageManager
{
	public static int ClearedLevelCount
	{
		get { return DataContainer<Data.Root>.Data.packs.Sum(p => p.levels.Count(l => l.record.isClear)); }
	}

	/// <summary>
	/// A locked pack that is not on sale opens once the stars (perfect clears) of all packs reach
	/// its unlockLevelNumber; its record is saved and PackageOpenPopup is queued for it.
	/// </summary>
	public static void OpenUnlocked()
	{
		Package[] packs = DataContainer<Data.Root>.Data.packs;
		int stars = packs.Sum(p => p.StarCount);
		foreach (Package pack in packs.Where(p => !p.isOpen && !p.record.isOpen && !p.onSale && p.unlockLevelNumber > 0 && stars >= p.unlockLevelNumber))
		{
			pack.record.isOpen = true;
			pack.SaveContext();
			Scene.QueuePopup("PackageOpenPopup", pack);
		}
	}
}
