using System;
using System.Collections.Generic;

/// <summary>
/// Schedules the coming dates of every PushHandler as local notifications on the device.
/// </summary>
public static class PushManager
{
	public static List<PushHandler> pushList = new List<PushHandler>();

	// Ids from 100 up, apart from WakeUpPush's.
	const int FirstId = 100;
	static readonly List<int> registeredIds = new List<int>();

	/// <summary>
	/// Replaces what was registered before: each handler's future dates, once each and in order,
	/// with its messages in turn. A handler marked isShouldCancledToday sends nothing today, since
	/// the player is playing now.
	/// </summary>
	public static void RegisterAll()
	{
		UnRegisterAll();
		DateTime now = DateTime.Now;
		pushList.RemoveAll(push => push == null);
		foreach (var push in pushList)
		{
			var dates = push.GetDateList().FindAll(d => d > now && !(push.isShouldCancledToday && d.Date == now.Date));
			dates.Sort();
			int sent = 0;
			for (int i = 0; i < dates.Count; ++i)
			{
				if (i > 0 && dates[i] == dates[i - 1]) continue;
				string text = push.messageList.Count > 0 ? push.messageList[sent % push.messageList.Count] : "";
				int id = FirstId + registeredIds.Count;
				LocalNotification.Schedule(id, push.title, text, dates[i]);
				registeredIds.Add(id);
				sent++;
			}
		}
	}

	public static void UnRegisterAll()
	{
		registeredIds.ForEach(LocalNotification.Cancel);
		registeredIds.Clear();
	}
}
