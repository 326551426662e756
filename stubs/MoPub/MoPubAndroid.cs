// Stand-in for the MoPub Unity SDK's MoPubAndroid: a plain ad server that answers on later frames through MoPubManager's events.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every request is answered a few frames later (game time): the SDK starts, ads load, show and close.
/// A rewarded video always plays to its end, so its reward is granted before it closes.
/// </summary>
public class MoPubAndroid : MoPubBase
{
	const float Answer = 0.1f, InterstitialLength = 2f, VideoLength = 2f;

	public static bool IsSdkInitialized;

	static HashSet<string> loadedVideos = new HashSet<string>();

	static void Later(float seconds, System.Action action)
	{
		TaskManager.DoSecondsAfter(action, seconds);
	}

	public static void InitializeSdk(string adUnitId)
	{
		Later(Answer, () =>
		{
			IsSdkInitialized = true;
			MoPubManager.Initializing = false;
			Debug.Log("MoPub] SDK initialized");
			MoPubManager.SdkInitialized(adUnitId);
		});
	}

	public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) { }
	public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) { }
	public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { }

	public static void CreateBanner(string adUnitId, AdPosition position)
	{
		Later(Answer, () => MoPubManager.AdLoaded(adUnitId, 50f));
	}

	public static void RefreshBanner(string adUnitId, string keywords, string userDataKeywords)
	{
		CreateBanner(adUnitId, AdPosition.BottomCenter);
	}

	public static void ShowBanner(string adUnitId, bool shouldShow)
	{
		Debug.Log("MoPub] banner " + (shouldShow ? "shown" : "hidden"));
	}

	public static void DestroyBanner(string adUnitId)
	{
		Debug.Log("MoPub] banner destroyed");
	}

	public static void RequestInterstitialAd(string adUnitId)
	{
		Later(Answer, () => MoPubManager.InterstitialLoaded(adUnitId));
	}

	public static void ShowInterstitialAd(string adUnitId)
	{
		Later(Answer, () =>
		{
			Debug.Log("MoPub] interstitial ad on screen");
			MoPubManager.InterstitialShown(adUnitId);
			Later(InterstitialLength, () =>
			{
				Debug.Log("MoPub] interstitial ad closed");
				MoPubManager.InterstitialDismissed(adUnitId);
			});
		});
	}

	public static void RequestRewardedVideo(string adUnitId)
	{
		Later(Answer, () =>
		{
			loadedVideos.Add(adUnitId);
			MoPubManager.RewardedVideoLoaded(adUnitId);
		});
	}

	public static bool HasRewardedVideo(string adUnitId)
	{
		return loadedVideos.Contains(adUnitId);
	}

	public static void ShowRewardedVideo(string adUnitId, string customData)
	{
		if (!loadedVideos.Remove(adUnitId)) return;
		Later(Answer, () =>
		{
			Debug.Log("MoPub] rewarded video playing");
			MoPubManager.RewardedVideoShown(adUnitId);
			Later(VideoLength, () =>
			{
				Debug.Log("MoPub] rewarded video played to its end");
				MoPubManager.RewardedVideoReceivedReward(adUnitId, "reward", 1f);
				MoPubManager.RewardedVideoClosed(adUnitId);
			});
		});
	}
}
