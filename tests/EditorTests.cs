using System;
using System.IO;
using System.Linq;
using Data;
using UnityEngine;
using Xunit;

/// <summary>The level editor: its generator's levels and checks, and the job (generate, show, play, save).</summary>
[Collection("Game")]
public class EditorTests
{
	static EditorSceneHandler Editor => EditorSceneHandler.Instance;

	static void Open(int size, int minFlows, int maxFlows, int count)
	{
		GameHarness.Start();
		Scene.ChangeTo("EditorScene", null);
		Engine.Step(10);
		foreach (string s in new[] { "width " + size, "height " + size, "minFlowCount " + minFlows, "maxFlowCount " + maxFlows, "levelCount " + count })
			Assert.DoesNotContain("Error", Inspector.Set("generator " + s));
	}

	/// <summary>Every cell once, flows of 3+ cells stepping to a neighbour, as many flows as asked.</summary>
	static void AssertValid(Level level, int size, int minFlows, int maxFlows)
	{
		Assert.Equal(size, level.width);
		Assert.InRange(level.flows.Length, minFlows, maxFlows);
		Assert.Equal(Enumerable.Range(0, size * size), level.flows.SelectMany(f => f).Select(b => (int)b).OrderBy(i => i));
		foreach (byte[] f in level.flows)
		{
			Assert.True(f.Length >= 3);
			for (int i = 1; i < f.Length; i++)
				Assert.True(Math.Abs(f[i] - f[i - 1]) == size || Math.Abs(f[i] - f[i - 1]) == 1 && f[i] / size == f[i - 1] / size);
		}
	}

	[Fact]
	public void GeneratedLevelsCoverTheBoardWithinTheFlowCounts()
	{
		Open(6, 5, 9, 5);
		GameHarness.Run("click OnClickGenerate");
		Assert.Equal(5, Editor.levels.Count);
		Assert.Equal(4, Editor.levelIdx);
		Editor.levels.ForEach(l => AssertValid(l, 6, 5, 9));
		Assert.Equal(36, Board.tileList.Count);
	}

	/// <summary>An odd side puts pieces on the top row and right column, which must turn back into the board.</summary>
	[Fact]
	public void OddBoardsAreGeneratedToo()
	{
		Open(5, 4, 8, 3);
		Assert.DoesNotContain("Error", GameHarness.Run("click OnClickGenerate"));
		Assert.Equal(3, Editor.levels.Count);
		Editor.levels.ForEach(l => AssertValid(l, 5, 4, 8));
	}

	[Fact]
	public void TooSmallMinFlowCountIsRefused()
	{
		Open(6, 2, 9, 1);
		string output = GameHarness.Run("click OnClickGenerate");
		Assert.Contains("min flowCount\n is too small", output);
		Assert.Contains("min flowCount\\n is too small", GameHarness.Run("show"));
		Assert.Empty(Editor.levels);
	}

	[Fact]
	public void GenerateShowPlayAndSaveAPack()
	{
		Open(6, 5, 9, 1);
		Assert.DoesNotContain("Error", Inspector.Set("packSaveHelper name edited") + Inspector.Set("packSaveHelper num 9"));
		GameHarness.Run("click OnClickGenerate");
		Level level = Editor.CurrentLevel;
		AssertValid(level, 6, 5, 9);
		Assert.Contains("levelLabel \"level 1/1 6x6 flows " + level.flows.Length + "\"", GameHarness.Run("show"));
		GameHarness.Run("click OnClickPlay");
		Assert.Equal("PlayScene", Scene.CurrentScene().name);
		Assert.Same(level, PlaySceneHandler.CurrentLevel);
		foreach (byte[] f in level.flows)
			GameHarness.Run("press tile#" + (f[0] + 1), "drag " + string.Join(" ", f.Skip(1).Select(c => "tile#" + (c + 1))), "release", "wait 0.3");
		GameHarness.Wait(2);
		Assert.Equal("EditorScene", Scene.CurrentScene().name);
		Assert.Same(level, Editor.CurrentLevel);
		// The save writes into a copy of the data folder, never into the repository's Assets/.
		string repo = Directory.GetCurrentDirectory(), root = Path.Combine(Path.GetTempPath(), "editortest-" + Guid.NewGuid().ToString("N"));
		string dir = Path.Combine(root, "Assets/Data/text/MASTER/");
		Directory.CreateDirectory(dir);
		File.Copy("Assets/Data/text/MASTER/packs.txt", dir + "packs.txt");
		try
		{
			Directory.SetCurrentDirectory(root);
			GameHarness.Run("click OnClickSave");
			Assert.Contains("\"levels\":\"edited_package\"", File.ReadAllText(dir + "packs.txt"));
			Level[] saved = JsonFx.Json.JsonReader.Deserialize<Level[]>(File.ReadAllText(dir + "edited_package.txt"));
			Assert.Equal(level.flows, Assert.Single(saved).flows);
		}
		finally
		{
			Directory.SetCurrentDirectory(repo);
			Directory.Delete(root, true);
		}
	}

	/// <summary>The pack list tool writes each pack with the order given in the inspector, as its key and its number.</summary>
	[Fact]
	public void ApplyWritesTheEditedPackOrder()
	{
		GameHarness.Start();
		Scene.ChangeTo("EditorScene", null);
		Engine.Step(10);
		// Apply writes beside a copy of the data folder, never into the repository's Assets/.
		string repo = Directory.GetCurrentDirectory(), root = Path.Combine(Path.GetTempPath(), "editortest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(root, "Assets/Data/text/MASTER"));
		foreach (string f in Directory.GetFiles("Assets/Data/text/MASTER", "*.txt"))
			File.Copy(f, Path.Combine(root, f));
		try
		{
			Directory.SetCurrentDirectory(root);
			GameHarness.Run("set packageHandler basicPacks[1].order 3", "set packageHandler basicPacks[2].order 1", "call packageHandler Apply");
			Package[] packs = JsonFx.Json.JsonReader.Deserialize<Package[]>(File.ReadAllText("Assets/Data/text/packs.txt"));
			Assert.Equal(new[] { "tutorial", "regular2", "art", "regular" }, packs.Take(4).Select(p => p.name));
			Assert.All(packs, p => Assert.Equal("packs.packs." + p.num, p.key));
		}
		finally
		{
			Directory.SetCurrentDirectory(repo);
			Directory.Delete(root, true);
		}
	}
}
