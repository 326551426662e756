/*
 * Stores a cleared level's best result and the last played position, and reads that position back
 * as a next-level target. SaveCleared loads the level's context before changing its record, then
 * saves it along with the shared save data.
 */
using Data;
using UnityEngine;

public class SaveDataHandler : MonoBehaviour 
{
	public static void SaveCleared(int packIdx, int levelIdx)
	{
		Level level = DataContainer<Root>.Data.packs[packIdx].levels[levelIdx];

		level.LoadContext();

		// A best of 0 means no earlier clear; otherwise the lower count wins, so a best of 12 and
		// a moveCount of 9 gives 9.
		if(level.record.bestMoveCount == 0 || level.record.bestMoveCount > Logic.moveCount)
			level.record.bestMoveCount = Logic.moveCount;

		// The clear counts as perfect when the best move count does not exceed the number of
		// flows.
		level.record.isPerfectClear = level.record.bestMoveCount <= level.flows.Length;
		level.record.isClear = true;
		level.SaveContext();

		DataContainer<Root>.Data.savedata.record.lastPlayedPackIdx = packIdx;
		DataContainer<Root>.Data.savedata.record.lastPlayedLevelIdx = levelIdx;

		PlaySceneHandler.CurrentPack.record.lastPlayedLevelIdx = levelIdx;
		DataContainer<Root>.Data.savedata.SaveContext();
	}

	public static Vector2 LoadLastSaved()
	{
		GameData data = DataContainer<Root>.Data.savedata;
		if(!data.LoadContext())
		{
			// If loading fails, the caller gets (0,0) instead of a saved position.
			return Vector2.zero;
		}

		int lastPackIdx = data.record.lastPlayedPackIdx;
		int lastLevelIdx = data.record.lastPlayedLevelIdx;

		return AccessOpt.GetSafeNextLevel(lastPackIdx, lastLevelIdx);
	}
}
