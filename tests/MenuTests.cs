/*
 * Drives the menu screens the way a player would. Each test boots a fresh game with
 * GameHarness.Start, sends text commands through GameHarness.Run (clicks named by handler and
 * button, back, show, press, release, wait), then checks the front window, the text that show
 * prints, the game's data and the engine's flags. Packs are looked up by num in the live
 * Data.Root, so the button names follow whatever the game data holds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class MenuTests
{
	/// <summary>
	/// First throws if no pack has that num, which fails the test at once.
	/// </summary>
	static Data.Package Pack(int num) { return DataContainer<Data.Root>.Data.packs.First(p => p.num == num); }

	static string Front() { return Scene.FrontWindow().name; }

	// the k-th button (1-based) of pack num on its category's page
	static string PackButton(int num)
	{
		var p = Pack(num);
		// Only live packs of the pack's own category count, since those fill that page; e.g. if
		// pack 1 is the second live pack of its category, the result is packageButton#2.
		return "packageButton#" + (DataContainer<Data.Root>.Data.packs.Where(x => x.onLive && x.packCategory == p.packCategory).ToList().IndexOf(p) + 1);
	}

	[Fact]
	public void MainToPackagesToLevelsToPlay()
	{
		GameHarness.Start();
		GameHarness.Run("click OnClickSkip", "click OnClickPlay");
		Assert.Equal("PackageScene", Front());
		GameHarness.Run("click OnClickPackageButton " + PackButton(1));
		Assert.Equal("LevelScene", Front());
		// show prints the front window's text, so the level page must carry the pack's title.
		Assert.Contains(Pack(1).title, GameHarness.Run("show"));
		// Going back and opening the same pack again checks that the pack button still works after
		// the round trip.
		GameHarness.Run("back");
		Assert.Equal("PackageScene", Front());
		GameHarness.Run("click OnClickPackageButton " + PackButton(1));
		GameHarness.Run("click OnClickBtn levelButton#1");
		Assert.Equal("PlayScene", Front());
	}

	[Fact]
	public void LevelMarksAndPages()
	{
		GameHarness.Start();
		var pack = Pack(1);
		// The records are set before the page opens, so the buttons are drawn from them: a star on
		// the perfect level, a check on the cleared one, level 3 open as the next to play, level 4
		// locked.
		pack.levels[0].record.isClear = pack.levels[0].record.isPerfectClear = true;
		pack.levels[1].record.isClear = true;
		Scene.ChangeTo("LevelScene", pack, "PackageScene");
		// A short wait lets the scene build its buttons before they are looked up.
		GameHarness.Wait(0.1f);
		var root = Scene.CurrentScene();
		GameObject b1 = Engine.Find(root, "levelButton#1"), b2 = Engine.Find(root, "levelButton#2");
		GameObject b3 = Engine.Find(root, "levelButton#3"), b4 = Engine.Find(root, "levelButton#4");
		Assert.NotNull(Engine.Find(b1, "star"));
		Assert.Null(Engine.Find(b1, "check"));
		Assert.NotNull(Engine.Find(b2, "check"));
		Assert.Null(Engine.Find(b3, "lockSprite"));
		Assert.Contains("level_red", Engine.Describe(b3));
		Assert.NotNull(Engine.Find(b4, "lockSprite"));
		Assert.Null(Engine.Find(root, "arrowLeft"));
		var o = GameHarness.Run("click OnClickArrowRight");
		// The message carries the command output, the front window and the scene tree, so a
		// failure shows what the page held.
		Assert.True(Engine.Find(root, "arrowLeft") != null, o + Front() + Engine.Describe(root));
		Assert.NotNull(Engine.Find(root, "levelButton#1"));
		// The first button of the second page holds the level whose num is 30.
		Assert.Equal(30, Engine.Find(root, "levelButton#1").GetComponent<LevelButton>().level.num);
	}

	[Fact]
	public void ThemeAndSwitchesSurviveRestart()
	{
		GameHarness.Start();
		// Turns sound effects and notifications off and picks the christmas theme, then backs out
		// to the main screen.
		GameHarness.Run("click OnClickSetting", "click OnClick SFXBtn", "click OnClick NotiBtn", "click OnClick ThemeBtn", "click OnClick btn,xmas,1", "back", "back");
		Assert.Equal("MainScene", Front());
		// A restart keeping PlayerPrefs resets static state, so every value checked next must have
		// been saved and read back.
		GameHarness.Start(false);
		Assert.Equal(THEME.XMAS, DataContainer<Data.Root>.Data.savedata.record.theme);
		Assert.False(BMSoundHelper.EnableSFX);
		Assert.True(BMSoundHelper.EnableBGM);
		Assert.False(Player.EnableNoti);
		while (Front() != "MainScene") GameHarness.Run("back");
		GameHarness.Run("click OnClickSetting", "click OnClick ThemeBtn");
		// The theme window must mark the saved theme, not the basic one.
		Assert.NotNull(Engine.Find(Scene.FrontWindow(), "CheckXmas"));
		Assert.Null(Engine.Find(Scene.FrontWindow(), "CheckBasic"));
	}

	[Fact]
	public void LockedPackShowsItsNotice()
	{
		GameHarness.Start();
		// A live pack closed in both its data and its record and not on sale, so tapping it gives
		// the unlock notice.
		var locked = DataContainer<Data.Root>.Data.packs.First(p => p.onLive && !p.isOpen && !p.record.isOpen && !p.onSale);
		Scene.ChangeTo("PackageScene", locked);
		GameHarness.Wait(0.1f);
		GameHarness.Run("click OnClickPackageButton " + PackButton(locked.num));
		Assert.Equal("NoticePopup", Front());
		Assert.Contains(locked.unlockDescription, GameHarness.Run("show"));
		GameHarness.Run("back", "back");
		Assert.Equal("MainScene", Front());
		GameHarness.Run("click OnClickSkip", "click OnClickDailyPuzzleBtn");
		Assert.Contains("30 levels", GameHarness.Run("show"));
		// Backing out past the main screen asks to quit; Yes only raises Engine.QuitRequested,
		// which the test reads.
		GameHarness.Run("back", "back", "click OnClick YesBtn");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TheMainScreensPromotionIsImpressedOnceRollsOnAndATapOpensItsStorePage()
	{
		GameHarness.Start();
		GameHarness.Run("click OnClickSkip", "wait 2");
		// Two seconds on the main screen must log exactly one impression for the promoted app.
		Assert.Single(AnalyticsLog.Events, e => e.StartsWith("AppsFlyer: cp_impression {appid=example.apps.blocks"));
		Assert.Contains("open store page market://details?id=example.apps.blocks", GameHarness.Run("press example.apps.blocks", "release"));
		// Leaving and coming back shows the next app in the roll.
		Assert.Contains("Impress example.apps.dots", GameHarness.Run("click OnClickPlay", "back"));
	}
}
