using System.Linq;
using PriveLio;
using Xunit;

/// <summary>The start boots the game to the main screen.</summary>
[Collection("Game")]
public class StartTests
{
	static string[] Shown() => GameHarness.Run("show").Split('\n').Select(l => l.Trim().Split(' ')[0]).ToArray();

	[Fact]
	public void BootsToTheMainScreenOnAFirstAndALaterRun()
	{
		GameHarness.Start();
		Assert.True(Context.BMPlatform.isFirstRun);
		Assert.Equal("MainScene", Scene.CurrentScene().name);
		string[] shown = Shown();
		Assert.Contains("tutoBtn", shown);
		// The four play buttons MainSceneHandler drives stay hidden until the tutorial is done.
		var btns = (UnityEngine.GameObject[])typeof(MainSceneHandler).GetField("btns", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(MainSceneHandler.Instance);
		Assert.All(btns.Take(4), b => Assert.False(b.activeSelf));

		GameHarness.Start(freshPrefs: false);
		Assert.False(Context.BMPlatform.isFirstRun);
		Assert.Equal("MainScene", Scene.CurrentScene().name);
		Assert.Contains("tutoBtn", Shown());
	}
}
