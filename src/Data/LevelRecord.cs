namespace Data
{
	/// <summary>A level's saved result.</summary>
	public class LevelRecord
	{
		public bool isClear;
		public bool isPerfectClear;
		public int bestMoveCount;
	}
}
