using System;
using System.Collections.Generic;
using UnityEngine;
using PriveLio;

/// <summary>
/// Rewarded videos (through Context.AdManager's video) and their limits (the RewardLimit components, by key).
/// </summary>
public static class RewardManager
{
	static Dictionary<string, RewardLimit> limits = new Dictionary<string, RewardLimit>();

	public static void RegistLimit(RewardLimit limit)
	{
		limits[limit.key] = limit;
	}

	/// <summary>True while the limit of key allows another reward (a key without a limit always does).</summary>
	public static bool Check(string key)
	{
		RewardLimit limit;
		return !limits.TryGetValue(key, out limit) || limit.Check();
	}

	public static void AddLimitCount(string key)
	{
		RewardLimit limit;
		if (limits.TryGetValue(key, out limit)) limit.AddCount();
	}

	public static bool IsVideoAvailable()
	{
		return Context.AdManager != null && Context.AdManager.Video.IsLoaded && Context.AdManager.Video.IsAvailableImpl();
	}

	/// <summary>Shows the video; onRewarded runs when it closes after playing to its end.</summary>
	public static void ShowVideoAd(string zone, Action onRewarded)
	{
		if (!IsVideoAvailable())
		{
			Debug.Log("RewardManager] no video for " + zone);
			return;
		}
		// the video's close unlocks the scene
		Scene.Lock("Loading");
		Context.AdManager.Video.Show(zone, rewarded =>
		{
			if (rewarded && onRewarded != null) onRewarded();
		});
	}
}
