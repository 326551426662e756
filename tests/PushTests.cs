/*
 * Covers local notification scheduling: PushHandler components built in code with chosen day
 * rules, PushManager registering every handler into LocalNotification.Scheduled, the notification
 * switch across a quit and a restart, and a tickets file that grants items once to a matching
 * device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class PushTests
{
	static PushHandler NewHandler(string title)
	{
		// All day lists start empty so each test adds only the rules it checks; two messages and
		// sending hour 10 are fixed.
		var push = new GameObject(title).AddComponent<PushHandler>();
		push.title = title;
		push.messageList = new List<string> { "a", "b" };
		push.dayListAfterInstall = new List<int>();
		push.dayListAfterLastPlay = new List<int>();
		push.specificDates = new List<string>();
		push.sendingHour = 10;
		return push;
	}

	[Fact]
	public void HandlerDatesFollowInstallDayWeekdaysAndMonthDays()
	{
		GameHarness.Start();
		var push = NewHandler("dates");
		push.dayListAfterInstall.AddRange(new[] { 1, 3 });
		push.specificDates.Add("2030-01-02");
		var install = Profile.InstallTime.Date;
		// Days after install count from the install date at 10:00: days 1 and 3 give install+1 and
		// install+3, and a date string parses to that day at 10:00.
		Assert.Equal(new[] { install.AddDays(1).AddHours(10), install.AddDays(3).AddHours(10), new DateTime(2030, 1, 2, 10, 0, 0) }, push.GetDateList());

		push.dayListAfterInstall.Clear();
		push.specificDates.Clear();
		push.monday = true;
		push.date15 = true;
		// Weekday and month-day flags cover 30 days from today, day 0 included: every Monday and
		// every 15th, each at 10:00; a Monday that is also the 15th appears once. Both sides are
		// sorted, so only the dates are compared.
		var expected = Enumerable.Range(0, 30).Select(i => DateTime.Now.Date.AddDays(i)).Where(d => d.DayOfWeek == DayOfWeek.Monday || d.Day == 15).Select(d => d.AddHours(10));
		Assert.Equal(expected.OrderBy(d => d), push.GetDateList().OrderBy(d => d));
	}

	[Fact]
	public void RegisterAllSchedulesComingDatesAndUnRegisterAllCancels()
	{
		GameHarness.Start();
		var push = NewHandler("coming");
		push.dayListAfterLastPlay.AddRange(new[] { 2, 1, 1 });
		push.specificDates.Add("2000-01-01");
		PushManager.RegisterAll();
		var mine = LocalNotification.Scheduled.Where(n => n.Title == "coming").ToList();
		// Days 2, 1, 1 after last play come out once each and in date order, and the date in 2000,
		// already past, is not scheduled.
		Assert.Equal(new[] { DateTime.Today.AddDays(1).AddHours(10), DateTime.Today.AddDays(2).AddHours(10) }, mine.Select(n => n.When));
		// The two messages are handed out in list order, one per date.
		Assert.Equal(new[] { "a", "b" }, mine.Select(n => n.Text));
		PushManager.UnRegisterAll();
		Assert.DoesNotContain(LocalNotification.Scheduled, n => n.Title == "coming");
	}

	[Fact]
	public void NotificationsSwitchedOffStayOffAcrossAQuitAndARestart()
	{
		GameHarness.Start();
		// A fresh boot schedules the notification with id 1.
		Assert.Contains(LocalNotification.Scheduled, n => n.Id == 1);
		GameHarness.Run("click OnClickSkip", "click OnClickSetting", "click OnClick NotiBtn");
		// Switching notifications off cancels every scheduled one, and a quit must not bring them
		// back.
		Assert.Empty(LocalNotification.Scheduled);
		Application.Quit();
		Assert.Empty(LocalNotification.Scheduled);
		GameHarness.Start(freshPrefs: false);
		Assert.False(Player.EnableNoti);
		Assert.Empty(LocalNotification.Scheduled);
		GameHarness.Run("click OnClickGet", "wait 4", "click OnClickSetting", "click OnClick NotiBtn");
		// Switching back on schedules ids 1 and 100 again.
		Assert.Contains(LocalNotification.Scheduled, n => n.Id == 1);
		Assert.Contains(LocalNotification.Scheduled, n => n.Id == 100);
	}

	/// <summary>Runs a LocalTicketManager with a tickets.txt of its own (one line for this device) as the resource folder.</summary>
	static void RunTickets(string line)
	{
		string dir = Path.Combine(Path.GetTempPath(), "pushtests-" + Guid.NewGuid().ToString("N")), root = Directory.GetCurrentDirectory();
		Directory.CreateDirectory(Path.Combine(dir, "Assets", "Resources"));
		File.WriteAllText(Path.Combine(dir, "Assets", "Resources", "tickets.txt"), line + "\n");
		// The working directory is switched only while the manager starts and reads the file;
		// finally puts it back and removes the folder even if starting throws.
		Directory.SetCurrentDirectory(dir);
		try
		{
			new GameObject("tickets").AddComponent<LocalTicketManager>();
			GameHarness.Wait(0.1f);
		}
		finally
		{
			Directory.SetCurrentDirectory(root);
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void LocalTicketIsGrantedOnceAcrossRuns()
	{
		GameHarness.Start();
		int hints = Wallet.GetItemCount("hint");
		// Ticket t1 for this device's ADID in upper case, granting 7 hints.
		string ticket = "t1," + Profile.ADID.ToUpper() + ",hint,7";
		// A ticket for another device grants nothing.
		RunTickets("t1,someone-else,hint,7");
		Assert.Equal(hints, Wallet.GetItemCount("hint"));
		RunTickets(ticket);
		Assert.Equal(hints + 7, Wallet.GetItemCount("hint"));
		// The same ticket again grants nothing, in the same run or after a restart keeping
		// PlayerPrefs, so its use is saved.
		RunTickets(ticket);
		Assert.Equal(hints + 7, Wallet.GetItemCount("hint"));
		GameHarness.Start(freshPrefs: false);
		RunTickets(ticket);
		Assert.Equal(hints + 7, Wallet.GetItemCount("hint"));
	}
}
