using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reminders some days after the last play. Refresh moves them on from now, so they only come
/// when the player has stayed away that long.
/// </summary>
public class WakeUpPush : MonoBehaviour
{
	[SerializeField] string title = "Pipes are waiting";
	[SerializeField] string message = "Come back and connect today's puzzles!";
	[SerializeField] List<int> daysAfterLastPlay = new List<int> { 1, 3, 7 };

	// Ids 1 and up, apart from PushManager's.
	const int FirstId = 1;

	// Every WakeUpPush (the Director's, the settings popup's) shares one registration.
	static bool registered;

	public bool HasRegistered
	{
		get { return registered; }
	}

	public void Register()
	{
		registered = true;
		Schedule();
	}

	/// <summary>Counts the days again from now; nothing when not registered (notifications off).</summary>
	public void Refresh()
	{
		if (HasRegistered) Schedule();
	}

	public void UnRegisterAll()
	{
		for (int i = 0; i < daysAfterLastPlay.Count; ++i) LocalNotification.Cancel(FirstId + i);
		registered = false;
	}

	void Schedule()
	{
		var now = System.DateTime.Now;
		for (int i = 0; i < daysAfterLastPlay.Count; ++i)
			LocalNotification.Schedule(FirstId + i, title, message, now.AddDays(daysAfterLastPlay[i]));
	}
}
