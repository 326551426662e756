using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The boot scene as Unity would load it: its authored objects (Director with its WakeUpPush, the reward limit,
/// the push reminders, the local ticket and cross promotion managers), each made from its placeholder.
/// </summary>
public static class Boot
{
	public static GameObject LoadBootScene()
	{
		GameObject director = Make<Director>("Director", null);
		Make<RewardLimit>("Daily5", r => Author(r, ("key", "Daily5"), ("limitCount", 5), ("restoreByDay", true), ("limitHour", 24)));
		Make<PushHandler>("DailyPuzzlePush", p =>
		{
			p.key = "dailyPuzzle";
			p.title = "Daily Puzzle";
			p.messageList = new List<string> { "Today's daily puzzle is ready!" };
			p.dayListAfterLastPlay = new List<int> { 1 };
			p.sendingHour = 12;
			p.isShouldCancledToday = true;
		});
		Make<PushHandler>("ComebackPush", p =>
		{
			p.key = "comeback";
			p.title = "Pipes";
			p.messageList = new List<string> { "New puzzles are waiting for you.", "Can you clear one more level today?" };
			p.dayListAfterInstall = new List<int> { 1, 3, 7 };
			p.sendingHour = 19;
		});
		Make<LocalTicketManager>("LocalTicketManager", null);
		Make<CrossPromotionManager>("CrossPromotionManager", null);
		return director;
	}

	/// <summary>An object of the scene: the placeholder of its script, given its authored values, then loaded.</summary>
	static GameObject Make<T>(string name, Action<T> author) where T : Component
	{
		GameObject template = Resources.Load<GameObject>(typeof(T).Name);
		author?.Invoke(template.GetComponent<T>());
		GameObject go = UnityEngine.Object.Instantiate(template);
		go.name = name;
		return go;
	}

	static void Author(object target, params (string field, object value)[] values)
	{
		foreach (var (field, value) in values)
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
