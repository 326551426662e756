/*
 * Checks the loaded level data and saved progress after GameHarness.Start. It covers the shape of
 * the packs, the cell rules of every level's flows, clear records that survive a reload with the
 * best move count kept, a locked pack that PackageManager.OpenUnlocked opens only after enough
 * clears, and the two restorers that move records from old PlayerPrefs keys. Reloading
 * DataContainer<Data.Root> is how the tests see what was saved.
 */
using System.Linq;
using Data;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class DataTests
{
	/// <summary>
	/// Evaluated anew at each use, so after a Reload the tests see the reloaded packs.
	/// </summary>
	static Data.Root Data => DataContainer<Data.Root>.Data;

	[Fact]
	public void DataLoadsAndEveryLevelIsSolvable()
	{
		GameHarness.Start();
		Assert.Equal(2, Data.packs[0].levels.Length);
		Assert.True(Data.packs[1].levels.Length >= 30 && Data.packs[1].isOpen);
		Assert.Contains(Data.packs, p => p.onSale && p.levels.Length >= 11);
		Assert.Contains(Data.packs, p => !p.isOpen && !p.onSale && p.unlockLevelNumber > 0);
		Assert.Contains(Data.packs, p => p.levels.All(l => l.isArtLevel));
		Assert.Contains(Data.packs, p => p.levels.Any(l => l.upWalls.Length + l.rightWalls.Length > 0));
		foreach (Level l in Data.packs.SelectMany(p => p.levels))
		{
			// Takes the cells of all flows plus the blocks; a cell used twice makes Distinct
			// shorter and fails the next check.
			var cells = l.flows.SelectMany(f => f.Select(b => (int)b)).Concat(l.blocks ?? new int[0]).ToList();
			Assert.Equal(cells.Count, cells.Distinct().Count());
			// Levels that are not art levels must fill the board, for example 36 cells on a 6x6
			// board.
			Assert.True(l.isArtLevel || cells.Count == l.width * l.height, l.key);
			// Consecutive cells of a flow must differ by exactly one in column plus row. On width
			// 6, cells 7 and 8 give 1, but cells 5 and 6 give 5 + 1 = 6, a wrap to the next row.
			foreach (byte[] f in l.flows)
				for (int i = 1; i < f.Length; i++)
					Assert.Equal(1, System.Math.Abs(f[i] % l.width - f[i - 1] % l.width) + System.Math.Abs(f[i] / l.width - f[i - 1] / l.width));
		}
	}

	[Fact]
	public void ClearComesBackAfterReloadKeepingBestMoves()
	{
		GameHarness.Start();
		PlaySceneHandler.packIdx = 1;
		PlaySceneHandler.lastSceneName = "LevelScene";
		Level level = Data.packs[1].levels[2];
		// The same level is cleared twice, the second time with more moves; the record must keep
		// the first, smaller count.
		Logic.moveCount = level.MinMoveCount + 2;
		SaveDataHandler.SaveCleared(1, 2);
		Logic.moveCount = level.MinMoveCount + 5;
		SaveDataHandler.SaveCleared(1, 2);
		DataContainer<Data.Root>.Reload();
		LevelRecord record = Data.packs[1].levels[2].record;
		Assert.True(record.isClear && !record.isPerfectClear);
		Assert.Equal(level.MinMoveCount + 2, record.bestMoveCount);
		Assert.Equal(2, Data.packs[1].LastClearedLevelIdx);
		Assert.Equal(1, PackageManager.ClearedLevelCount);
		Assert.Equal(new Vector2(1, 3), SaveDataHandler.LoadLastSaved());
	}

	[Fact]
	public void OpenUnlockedOpensAPackWhenTheStarsReachItsNumber()
	{
		GameHarness.Start();
		Package pack = Data.packs.First(p => !p.isOpen && !p.onSale && p.unlockLevelNumber > 0);
		Level[] levels = Data.packs[1].levels;
		// Each pass marks one more level as cleared and perfect and saves it. OpenUnlocked must
		// leave the pack shut before every pass and open it after the last.
		for (int i = 0; i < pack.unlockLevelNumber; i++)
		{
			PackageManager.OpenUnlocked();
			Assert.False(pack.record.isOpen);
			levels[i].record.isClear = levels[i].record.isPerfectClear = true;
			levels[i].SaveContext();
		}
		PackageManager.OpenUnlocked();
		Assert.True(pack.record.isOpen);
		Assert.Equal("PackageOpenPopup", Scene.FrontWindow().name);
		GameHarness.Run("click OnClick GoBtn", "wait 1");
		Assert.Equal("PlayScene", Scene.FrontWindow().name);
		Assert.Equal(pack.num, PlaySceneHandler.packIdx);
		DataContainer<Data.Root>.Reload();
		Assert.True(Data.packs[pack.num].record.isOpen);
	}

	[Fact]
	public void RestorationMovesARecordFromItsOldKey()
	{
		GameHarness.Start();
		Package pack = Data.packs[1];
		// A record under the old key form with index 4. Restore must move it to the level keyed
		// regular.4 and set validateLevelKeys.
		PlayerPrefs.SetString("packageTables.packages." + pack.name + ".levelTables.levels.4", "{\"isClear\":true,\"bestMoveCount\":9}");
		LocalDataRestoration.Restore();
		Assert.Equal(1, PlayerPrefs.GetInt("validateLevelKeys"));
		DataContainer<Data.Root>.Reload();
		Assert.Equal("regular.4", Data.packs[1].levels[4].key);
		Assert.Equal(9, Data.packs[1].levels[4].record.bestMoveCount);
		PlayerPrefs.SetString("packageTables.packages.6x6_free.levelTables.levels.92", "{\"isClear\":true,\"bestMoveCount\":7}");
		RestDataRestoration.Restore();
		Assert.Equal(1, PlayerPrefs.GetInt("restoreTheRest"));
		DataContainer<Data.Root>.Reload();
		Assert.Equal(7, Data.packs[6].levels[92].record.bestMoveCount);
	}
}
