/*
 * Plays levels by moving a simulated pointer over tile objects and stepping the engine frame by
 * frame, then checks Logic's pipe lines, the move count, the level record and PlayerPrefs. Play
 * boots fresh and jumps straight into a level, Draw and Tap turn cell indices into pointer moves,
 * and Solve draws every flow of the current level from Board.Flows in order. Cells are indexed row
 * by row, so the cell above is the index minus the width.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a level through the pointer: drawing, the rules Logic rests on, the clear and the tutorial.</summary>
[Collection("Game")]
public class PlayTests
{
	/// <summary>
	/// Read through the live scene handler, so it only holds once Play has opened the scene.
	/// </summary>
	static Logic Logic => PlaySceneHandler.Instance.logic;

	static void Play(int pack, int level)
	{
		GameHarness.Start();
		Scene.ChangeTo("PlayScene", pack, level, "LevelScene");
		// Two seconds let the board appear before any pointer input.
		GameHarness.Wait(2);
	}

	/// <summary>Presses the first cell, drags over the others, releases, then waits past a double tap.</summary>
	static void Draw(params int[] cells)
	{
		Input.SimulatePointer(TileUtil.GetTile(cells[0]).gameObject);
		// The pointer moves over the tile a frame before the button goes down, so the press lands
		// on that tile.
		Engine.Step();
		Input.SimulateButton(true);
		Engine.Step(2);
		for (int i = 1; i < cells.Length; i++)
		{
			Input.SimulatePointer(TileUtil.GetTile(cells[i]).gameObject);
			Engine.Step(2);
		}
		Input.SimulateButton(false);
		Engine.Step(30);
	}

	static void Solve()
	{
		// GetFullFlow expands each stored flow into its full cell path, which is drawn end to end.
		foreach (byte[] flow in Board.Flows(PlaySceneHandler.CurrentLevel))
			Draw(TileUtil.GetFullFlow(flow).ConvertAll(b => (int)b).ToArray());
	}

	/// <summary>
	/// The cell indices of one colour's line, in drawing order.
	/// </summary>
	static List<int> Line(int colorIdx) => Logic.pipeLines[colorIdx].ConvertAll(t => t.index);

	[Fact]
	public void DrawingEveryFlowClearsAndSavesTheRecord()
	{
		Play(1, 0);
		Solve();
		GameHarness.Wait(2);
		Assert.Equal("ClearPopup", Scene.FrontWindow().name);
		Data.Level level = PlaySceneHandler.CurrentLevel;
		Assert.True(level.record.isClear);
		Assert.True(level.record.isPerfectClear);
		Assert.Equal(5, level.record.bestMoveCount);
		// The best move count must also be in the JSON saved under the level's key, not only in
		// memory.
		Assert.Contains("\"bestMoveCount\":5", PlayerPrefs.GetString(level.key));
		GameHarness.Run("click OnClickNext");
		// Next moves to level index 1 with an empty board.
		Assert.Equal(1, PlaySceneHandler.levelIdx);
		Assert.Empty(Logic.pipeLines[0]);
	}

	/// <summary>Down and up within a few frames: two of them make a double tap.</summary>
	static void Tap(int cell)
	{
		Input.SimulatePointer(TileUtil.GetTile(cell).gameObject);
		Engine.Step();
		Input.SimulateButton(true);
		Engine.Step(2);
		Input.SimulateButton(false);
		Engine.Step(2);
	}

	[Fact]
	public void ADoubleTapCompletesTheLastFlowWhenTheOthersAreSolvedFromEitherHole()
	{
		Play(1, 0);
		byte[][] flows = Board.Flows(PlaySceneHandler.CurrentLevel);
		for (int c = 0; c < flows.Length - 1; c++)
		{
			List<int> cells = TileUtil.GetFullFlow(flows[c]).ConvertAll(b => (int)b);
			// The second flow is drawn from its other end, so solving from either hole must count.
			if (c == 1) cells.Reverse();
			Draw(cells.ToArray());
		}
		int last = flows[flows.Length - 1][0];
		Tap(last);
		// One tap only starts a line on that endpoint; the second tap has the game finish the
		// flow.
		Assert.Single(Line(flows.Length - 1));
		Tap(last);
		GameHarness.Wait(2);
		Assert.Equal("ClearPopup", Scene.FrontWindow().name);
		Assert.True(PlaySceneHandler.CurrentLevel.record.isClear);
	}

	[Fact]
	public void CrossingALineCutsItAndBackingOffRestoresIt()
	{
		Play(1, 0);
		Draw(24, 23, 22, 21, 20, 15, 10);
		Input.SimulatePointer(TileUtil.GetTile(12).gameObject);
		Engine.Step();
		Input.SimulateButton(true);
		Engine.Step(2);
		Input.SimulatePointer(TileUtil.GetTile(17).gameObject);
		Engine.Step(2);
		Input.SimulatePointer(TileUtil.GetTile(22).gameObject);
		Engine.Step(2);
		Assert.Equal(new List<int> { 24, 23 }, Line(0));
		Assert.Equal(new List<int> { 12, 17, 22 }, Line(4));
		Input.SimulatePointer(TileUtil.GetTile(17).gameObject);
		Engine.Step(2);
		Assert.Equal(new List<int> { 24, 23, 22, 21, 20, 15, 10 }, Line(0));
		Assert.Equal(new List<int> { 12, 17 }, Line(4));
		// the end at 17, reached from 12 above it, rings inward as the start at 12 does
		Assert.NotNull(Engine.Find(TileUtil.GetTile(17).gameObject, "endRingIn"));
		Assert.NotNull(Engine.Find(TileUtil.GetTile(12).gameObject, "endRingIn"));
	}

	[Fact]
	public void UndoTakesBackTheLastMove()
	{
		Play(1, 0);
		Draw(24, 23, 22, 21, 20, 15, 10);
		Draw(5, 0, 1);
		// moveCount is a static of the Logic type, hence global::, since the Logic property here
		// hides the type name; each drawn line counts one.
		Assert.Equal(2, global::Logic.moveCount);
		GameHarness.Run("click OnClick Undo");
		Assert.Empty(Logic.pipeLines[1]);
		Assert.Equal(7, Logic.pipeLines[0].Count);
		Assert.Equal(1, global::Logic.moveCount);
	}

	[Fact]
	public void AWallBlocksAStep()
	{
		Play(4, 0);
		Data.Level level = PlaySceneHandler.CurrentLevel;
		// Needs a cell with a wall on its upper side, a real tile above it and a flow through it.
		foreach (int cell in level.upWalls)
		{
			Tile above = TileUtil.GetTile(cell - level.width);
			// The null check skips cells with no tile above; holes can't be entered anyway.
			if (above == null || above.IsHole) continue;
			for (int c = 0; c < level.flows.Length; c++)
			{
				List<int> flow = TileUtil.GetFullFlow(level.flows[c]).ConvertAll(b => (int)b);
				if (!flow.Contains(cell)) continue;
				// The flow's path up to and including the walled cell.
				List<int> upToWall = flow.GetRange(0, flow.IndexOf(cell) + 1);
				Assert.True(TileUtil.BlockedByWall(TileUtil.GetTile(cell), above));
				// The drag tries to step through the wall; the line must stop at the walled cell.
				Draw(upToWall.Concat(new[] { above.index }).ToArray());
				Assert.Equal(upToWall, Line(c));
				return;
			}
		}
		// Fails when the level has no such wall, so the test can't pass without checking anything.
		Assert.Fail("no wall with an empty cell above it");
	}

	[Fact]
	public void TheTutorialFromALevelReturnsToThatLevel()
	{
		Play(1, 2);
		GameHarness.Run("click OnClick Setting", "click OnClick SettingBtn", "click OnClick TutoBtn", "wait 2");
		// The tutorial plays as pack index 0.
		Assert.Equal(0, PlaySceneHandler.packIdx);
		Solve();
		GameHarness.Wait(3);
		// Clearing the first tutorial level moves on to the second.
		Assert.Equal(1, PlaySceneHandler.levelIdx);
		Solve();
		GameHarness.Wait(4);
		Assert.Equal("PlayScene", Scene.CurrentScene().name);
		// After the second, play returns to the level the tutorial was opened from, in its default
		// status.
		Assert.Equal(1, PlaySceneHandler.packIdx);
		Assert.Equal(2, PlaySceneHandler.levelIdx);
		Assert.Equal(PLAYSCENE_STATUS.DEFAULT, PlaySceneHandler.status);
	}
}
