using System;
using System.Collections.Generic;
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
	}
}
