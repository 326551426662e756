using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
[Collection("Game")]
public class PlayDebugTmp
{
	readonly ITestOutputHelper o;
	public PlayDebugTmp(ITestOutputHelper o) { this.o = o; }
	void Draw(params int[] cells)
	{
			Input.SimulatePointer(TileUtil.GetTile(cells[0]).gameObject);
			Engine.Step();
			Input.SimulateButton(true);
			Engine.Step(2);
			for (int i = 1; i < cells.Length; i++) { Input.SimulatePointer(TileUtil.GetTile(cells[i]).gameObject); Engine.Step(2); }
			Input.SimulateButton(false);
			Engine.Step(2);
	}
	string Lines() => string.Join(" | ", PlaySceneHandler.Instance.logic.pipeLines.Select(l => string.Join(",", l.Select(t => t.index))));
	[Fact]
	public void Dbg()
	{
		GameHarness.Start();
		Scene.ChangeTo("PlayScene", 1, 0, "LevelScene");
		GameHarness.Wait(2);
		Draw(24, 23, 22, 21, 20, 15, 10); Engine.Step(30);
		Draw(5, 0, 1); Engine.Step(30);
		Draw(2, 3, 4, 9); Engine.Step(30);
		Draw(14, 19, 18, 13, 8, 7); Engine.Step(30);
		o.WriteLine(Lines());
		Draw(12); Draw(12);
		o.WriteLine(Lines() + " moves=" + Logic.moveCount);
		GameHarness.Wait(3);
		o.WriteLine(Scene.FrontWindow().name);
		GameHarness.Start();
		Scene.ChangeTo("PlayScene", 1, 0, "LevelScene");
		GameHarness.Wait(2);
		PriveLio.Wallet.Gain("hint", 2, "test");
		o.WriteLine(GameHarness.Run("click OnClick Hint"));
		var hintObjs = Board.tileList.Where(t => t.transform.Find("hint").gameObject.activeSelf).Select(t => t.index);
		o.WriteLine("hinted: " + string.Join(",", hintObjs) + " wallet=" + PriveLio.Wallet.GetItemCount("hint"));
		o.WriteLine(GameHarness.Run("click OnClick Next"));
		o.WriteLine(PlaySceneHandler.levelIdx + "");
	}
}
