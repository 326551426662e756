using System;
using UnityEngine;

/// <summary>
/// Seven-day attendance reward. A cycle starts on StartDate (kept in PlayerPrefs); day indices
/// are 0-based, and a run after the seventh day (or before the start) starts a new cycle.
/// </summary>
public static class DailyReward
{
	public static int[] rewardHintCount = new int[] { 1, 1, 2, 2, 3, 3, 5 };

	const string StartKey = "dailyRewardStartDate";
	const string ReceivedKey = "dailyRewardReceived";

	public static DateTime StartDate
	{
		get
		{
			int v = PlayerPrefs.GetInt(StartKey, 0);
			return v == 0 ? DateTime.Now.Date : new DateTime(v / 10000, v / 100 % 100, v % 100);
		}
		private set
		{
			PlayerPrefs.SetInt(StartKey, value.Year * 10000 + value.Month * 100 + value.Day);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Starts a new cycle today when none runs, or the running one is over; otherwise carries on.
	/// </summary>
	public static void KickOff()
	{
		int day = GetRewardDay(default(DateTime));
		if (PlayerPrefs.GetInt(StartKey, 0) != 0 && day >= 0 && day <= 6)
			return;
		StartDate = DateTime.Now.Date;
		for (int i = 0; i < 7; i++)
		{
			PlayerPrefs.SetInt(ReceivedKey + i, 0);
			PlayerPrefs.SetInt("IsReceivedDailyReward" + (i + 1), 0);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The day of the cycle that date falls on; default(DateTime) means now.
	/// </summary>
	public static int GetRewardDay(DateTime date)
	{
		if (date == default(DateTime))
			date = DateTime.Now;
		return (date.Date - StartDate).Days;
	}

	public static bool Received(int day)
	{
		return PlayerPrefs.GetInt(ReceivedKey + day, 0) == 1;
	}

	public static bool PassDay(int day)
	{
		return day < GetRewardDay(default(DateTime));
	}

	public static void Receive(int day)
	{
		if (day == -1)
			day = GetRewardDay(default(DateTime));
		PlayerPrefs.SetInt(ReceivedKey + day, 1);
		PlayerPrefs.Save();
	}

	public static bool IsAvailableReceiveToday()
	{
		int day = GetRewardDay(default(DateTime));
		return day >= 0 && day <= 6 && !Received(day);
	}
}
