using System.Linq;
using PriveLio;
using Xunit;

/// <summary>Issue 3: the start boots the game to the main screen.</summary>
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
		Assert.DoesNotContain("btns", shown);

		GameHarness.Start(freshPrefs: false);
		Assert.False(Context.BMPlatform.isFirstRun);
		Assert.Equal("MainScene", Scene.CurrentScene().name);
		Assert.Contains("tutoBtn", Shown());
	}
}
