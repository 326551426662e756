/*
 * Counts reward claims in PlayerPrefs and reports whether claims are still under limitCount. The
 * count resets after a time window or, with restoreByDay, per calendar day. Start registers the
 * limit with RewardManager.
 */
using System;
using UnityEngine;

public class RewardLimit : MonoBehaviour {

	[SerializeField] public string key;
	DateTime startTime;
	[SerializeField] int limitHour;
	[SerializeField] int limitMinute;
	[SerializeField] int limitCount;
	[SerializeField] bool restoreByDay = true;
	
	string Key
	{
		get
		{
			// Prefixing today's date makes each day use a fresh key, so GetInt returns 0 for it
			// and the count restarts.
			return restoreByDay ? DateTime.Now.Date.ToString("yyyy/MM/dd")+ key : key;
		}
	}
	public bool Check ()
	{
		Refresh ();
		return PlayerPrefs.GetInt (Key) < limitCount;
	}



	public void Refresh()
	{
		if (startTime == default(DateTime)) {
			startTime = DateTime.Now;
		}
		// startTime lives only in memory, so the window restarts on each load. Example: limitHour
		// 1 and limitMinute 30 clear the count after more than 90 minutes.
		if ((DateTime.Now - startTime).TotalMinutes > limitHour * 60 + limitMinute) {
			startTime = DateTime.Now;
			PlayerPrefs.SetInt (Key, 0);
			PlayerPrefs.Save ();
		}
	}

	public void AddCount ()
	{
		if (startTime == default(DateTime)) {
			startTime = DateTime.Now;
		}

		int count = PlayerPrefs.GetInt(Key, 0);
		count++;

		PlayerPrefs.SetInt (Key, count);
		PlayerPrefs.Save ();
	}

	public int GetCount()
	{
		return PlayerPrefs.GetInt (Key);
	}

	// Use this for initialization
	void Start () {
		RewardManager.RegistLimit (this);
	}
}
