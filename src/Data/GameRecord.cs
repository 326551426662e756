namespace Data
{
	/// <summary>The player's saved settings and last played level.</summary>
	public class GameRecord
	{
		public THEME theme;
		public bool rated;
		public int lastPlayedPackIdx;
		public int lastPlayedLevelIdx;
	}
}
