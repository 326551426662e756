using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The boot scene as Unity would load it: its authored objects (Director with its WakeUpPush, the reward limit,
/// the push reminders, the local ticket and cross promotion managers), each made from its placeholder; and what
/// the other scenes and popups hold beyond their scripts' fields.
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
		Make<CrossPromotionManager>("CrossPromotionManager", m =>
		{
			// The frame MainScene's promotion shows in, with two tiles of made-up apps (not real ones).
			m.repositoryName = "pipes";
			GameObject frame = Child(m.gameObject, "frame");
			frame.AddComponent<BoxCollider>();
			Author(frame.AddComponent<CrossPromotionRollingFrame>(), ("uiCamera", m.gameObject.AddComponent<Camera>()));
			foreach (string app in new[] { "example.apps.blocks", "example.apps.dots" })
				Author(Child(frame, app).AddComponent<CrossPromotion>(), ("app_id_android", app), ("app_id_ios", app), ("af_ad", "pipes-" + app));
		});
		AuthorScenes();
		return director;
	}

	/// <summary>What the game's scenes and popups hold beyond their scripts' fields (names the code looks up, tools).</summary>
	static void AuthorScenes()
	{
		// StorePopupHandler finds its video and ad-free buttons by their object names, and buys "adfree" by it: a plain
		// button with its background, no shop item of its own.
		GameObject store = Resources.Load<GameObject>("StorePopup");
		store.transform.Find("rewardButton").name = "reward";
		UnityEngine.Object.DestroyImmediate(store.transform.Find("adfreeButton").gameObject);
		GameObject adfree = Child(store, "adfree");
		adfree.AddComponent<BoxCollider>();
		adfree.AddComponent<tk2dUIItem>();
		Child(adfree, "bg").AddComponent<tk2dSlicedSprite>();
		Author(store.GetComponent<StorePopupHandler>(), ("adfreeButton", adfree));
		// The pack list tool beside the level editor.
		Child(Resources.Load<GameObject>("EditorScene"), "packageHandler").AddComponent<PackageHandler>();
	}

	/// <summary>An authored object under parent (before its components, so nothing wakes in a template).</summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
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
