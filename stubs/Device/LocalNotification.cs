// Stand-in for the device's local notifications (the Android plugin PushManager and WakeUpPush call):
// keeps the scheduled notifications in a list and prints each change.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
	/// <summary>What the device holds now, in scheduling order.</summary>
	public static readonly List<LocalNotification> Scheduled = new List<LocalNotification>();

	public int Id;
	public string Title;
	public string Text;
	public DateTime When;

	/// <summary>Schedules a notification; one with the same id is replaced.</summary>
	public static void Schedule(int id, string title, string text, DateTime when)
	{
		Scheduled.RemoveAll(n => n.Id == id);
		Scheduled.Add(new LocalNotification { Id = id, Title = title, Text = text, When = when });
		Debug.Log("Device: notification " + id + " at " + when.ToString("yyyy-MM-dd HH:mm") + ": " + title + " / " + text);
	}

	public static void Cancel(int id)
	{
		if (Scheduled.RemoveAll(n => n.Id == id) > 0) Debug.Log("Device: notification " + id + " cancelled");
	}
}
