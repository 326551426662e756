using System;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class DailyTests
{
	static string Front() { return Scene.FrontWindow().name; }

	static void SetRewardStart(DateTime date)
	{
		PlayerPrefs.SetInt("dailyRewardStartDate", date.Year * 10000 + date.Month * 100 + date.Day);
		PlayerPrefs.Save();
	}

	// the popup's Get on a later run; returns the hints it granted
	static int Get()
	{
		Assert.Equal("DailyRewardPopup", Front());
		int before = Wallet.GetItemCount("hint");
		GameHarness.Run("click OnClickGet", "wait 6");
		Assert.NotEqual("DailyRewardPopup", Front());
		return Wallet.GetItemCount("hint") - before;
	}

	// the daily scene on date, its first level entered through the play button
	static Data.Level[] PlayDay(DateTime date)
	{
		Scene.ChangeTo("DailyPuzzleScene", "MainScene");
		Scene.CurrentScene().GetComponent<DailyPuzzleSceneHandler>().ChooseDay(date);
		GameHarness.Run("click OnClick playBtn");
		Assert.Equal("PlayScene", Front());
		return DailyPuzzle.Pack.levels;
	}

	// the level's flows turned as Logic turns them for completion
	static byte[][] Transformed(Data.Level level)
	{
		return BoardTransformater.GetTransformed(AccessOpt.CopyJagged(level.flows));
	}

	static void Draw(byte[][] flows)
	{
		foreach (byte[] f in flows)
			GameHarness.Run("press tile#" + (f[0] + 1), "drag " + string.Join(" ", f.Skip(1).Select(i => "tile#" + (i + 1))), "release");
	}

	static string Gauge() { return Engine.Describe(Engine.Find(Scene.CurrentScene(), "gauge")); }

	[Fact]
	public void ClearingADaysLevelsStarsTheDayAndTheGaugeCountsIt()
	{
		// a player who started last month, and took a reward in this month last year
		GameHarness.Start();
		DateTime today = DateTime.Now.Date, last = today.AddDays(1 - today.Day).AddMonths(-1);
		PlayerPrefs.SetInt("startYear", last.Year);
		PlayerPrefs.SetInt("startMonth", last.Month);
		GameHarness.Start(false);
		DailyPuzzle.year = today.Year - 1;
		DailyPuzzle.DailyPuzzleRewardCount = 1;
		PlayDay(today);
		GameHarness.Run("back");
		Assert.Equal("DailyPuzzleScene", Front());
		var levels = PlayDay(today);
		Assert.Equal(DailyPuzzleLevelManager.GetLevelNumByDayOfWeek(today.DayOfWeek), levels.Length);
		Assert.Equal(levels.Select(l => l.key), DailyPuzzleLevelManager.GetList(today).Select(l => l.key));
		for (int i = 0; i < levels.Length; i++)
		{
			Assert.False(DailyPuzzle.IsTodayClear);
			Draw(Transformed(levels[i]));
			Assert.Equal("ClearPopup", Front());
			GameHarness.Run("click OnClickNext");
		}
		Assert.Equal("DailyPuzzleScene", Front());
		Assert.True(DailyPuzzle.IsTodayClear);
		GameHarness.Wait(2);
		GameObject scene = Scene.CurrentScene(), day = Engine.Find(scene, "dailyPuzzleDay#" + today.Day);
		Assert.NotNull(Engine.Find(day, "star"));
		Assert.Contains("label \"1/10\"", Gauge());
		Assert.Contains("CLEARED", Engine.Describe(Engine.Find(scene, "playBtn")));
		// last month with two days cleared, then back: the gauge comes down to this month's one
		foreach (DateTime d in new[] { last, last.AddDays(1) })
			DailyPuzzleLevelManager.SetIsCleared(d, DailyPuzzleLevelManager.GetLevelNumByDayOfWeek(d.DayOfWeek));
		GameHarness.Run("click OnClickLeft leftArrow", "wait 2");
		Assert.Contains("label \"2/10\"", Gauge());
		GameHarness.Run("click OnClickRight rightArrow", "wait 2");
		Assert.Contains("label \"1/10\"", Gauge());
		// two rewards taken: the third takes the rest of the month
		DailyPuzzle.DailyPuzzleRewardCount = 2;
		Scene.ChangeTo("DailyPuzzleScene", "MainScene");
		Assert.Contains("/" + (DateTime.DaysInMonth(today.Year, today.Month) - 20) + "\"", Gauge());
	}

	[Fact]
	public void TransformedBoardsHintAndCompletionMatchItsHoles()
	{
		GameHarness.Start();
		// a past day whose first board is turned a quarter
		DateTime date = Enumerable.Range(0, 6).Select(k => DateTime.Now.Date.AddDays(-k)).First(d => (d.Year + d.Month + d.Day) % 6 == 1);
		var level = PlayDay(date)[0];
		byte[][] flows = Transformed(level);
		Assert.NotEqual(level.flows.Select(f => f[0]), flows.Select(f => f[0]));
		for (int c = 0; c < flows.Length; c++)
		{
			Assert.Equal(c, Board.tileList[flows[c][0]].holeColorIdx);
			Assert.Equal(c, Board.tileList[flows[c][flows[c].Length - 1]].holeColorIdx);
		}
		Assert.True(PlaySceneHandler.Instance.logic.UseHint());
		Assert.Equal(flows[0].OrderBy(i => i), Board.tileList.Where(t => Engine.Find(t.gameObject, "hint") != null).Select(t => (byte)t.index));
		Draw(flows);
		Assert.Equal("ClearPopup", Front());
		Assert.True(DailyPuzzleLevelManager.GetIsCleared(date, 1));
	}

	[Fact]
	public void RewardDayMovesWithTheDateAndIsGrantedOnceADay()
	{
		GameHarness.Start();
		Assert.NotEqual("DailyRewardPopup", Front());
		PlayerPrefs.SetInt("TutoDone", 1);
		PlayerPrefs.Save();
		GameHarness.Start(false);
		Assert.Equal(0, DailyReward.GetRewardDay(default(DateTime)));
		Assert.Equal(3, DailyReward.GetRewardDay(DateTime.Now.AddDays(3)));
		Assert.Equal(DailyReward.rewardHintCount[0], Get());
		GameHarness.Start(false);
		Assert.NotEqual("DailyRewardPopup", Front());
		// the next day: the cycle started yesterday
		SetRewardStart(DateTime.Now.AddDays(-1));
		GameHarness.Start(false);
		Assert.Equal(1, DailyReward.GetRewardDay(default(DateTime)));
		Assert.True(DailyReward.PassDay(0) && DailyReward.Received(0) && !DailyReward.Received(1));
		Assert.Equal(DailyReward.rewardHintCount[1], Get());
		// a week after the start: a new cycle from today
		SetRewardStart(DateTime.Now.AddDays(-7));
		GameHarness.Start(false);
		Assert.Equal(0, DailyReward.GetRewardDay(default(DateTime)));
		Assert.Equal(DailyReward.rewardHintCount[0], Get());
		// the last day, and midnight passes while the popup is up: 3 hints, and the popup closes
		SetRewardStart(DateTime.Now.AddDays(-6));
		GameHarness.Start(false);
		SetRewardStart(DateTime.Now.AddDays(-7));
		Assert.Equal(3, Get());
	}
}
