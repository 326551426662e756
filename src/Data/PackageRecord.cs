namespace Data
{
	/// <summary>A pack's saved state.</summary>
	public class PackageRecord
	{
		public bool isOpen;
		public int lastPlayedLevelIdx;
	}
}
