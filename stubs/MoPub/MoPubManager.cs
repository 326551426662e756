// Stand-in for the MoPub Unity SDK's MoPubManager: the SDK's events, raised by the MoPubAndroid stand-in.
using System;

public static class MoPubManager
{
	/// <summary>Set while the SDK is being started, so only the first adapter starts it.</summary>
	public static bool Initializing;

	public static event Action<string> OnSdkInitializedEvent;
	public static event Action<string, float> OnAdLoadedEvent;
	/// <summary>
	/// Nothing in this stub raises the failed, clicked, expanded, collapsed or expired events,
	/// unlike the MoPub SDK, which raises them when an ad fails, is clicked or expires.
	/// </summary>
	public static event Action<string, string> OnAdFailedEvent;
	public static event Action<string> OnAdClickedEvent;
	public static event Action<string> OnAdExpandedEvent;
	public static event Action<string> OnAdCollapsedEvent;
	public static event Action<string> OnInterstitialLoadedEvent;
	public static event Action<string, string> OnInterstitialFailedEvent;
	public static event Action<string> OnInterstitialShownEvent;
	public static event Action<string> OnInterstitialClickedEvent;
	public static event Action<string> OnInterstitialDismissedEvent;
	public static event Action<string> OnInterstitialExpiredEvent;
	public static event Action<string> OnRewardedVideoLoadedEvent;
	public static event Action<string, string> OnRewardedVideoFailedEvent;
	public static event Action<string> OnRewardedVideoShownEvent;
	public static event Action<string> OnRewardedVideoClickedEvent;
	public static event Action<string> OnRewardedVideoClosedEvent;
	public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;

	internal static void SdkInitialized(string unit) { OnSdkInitializedEvent?.Invoke(unit); }
	internal static void AdLoaded(string unit, float height) { OnAdLoadedEvent?.Invoke(unit, height); }
	internal static void InterstitialLoaded(string unit) { OnInterstitialLoadedEvent?.Invoke(unit); }
	internal static void InterstitialShown(string unit) { OnInterstitialShownEvent?.Invoke(unit); }
	internal static void InterstitialDismissed(string unit) { OnInterstitialDismissedEvent?.Invoke(unit); }
	internal static void RewardedVideoLoaded(string unit) { OnRewardedVideoLoadedEvent?.Invoke(unit); }
	internal static void RewardedVideoShown(string unit) { OnRewardedVideoShownEvent?.Invoke(unit); }
	internal static void RewardedVideoReceivedReward(string unit, string name, float count) { OnRewardedVideoReceivedRewardEvent?.Invoke(unit, name, count); }
	internal static void RewardedVideoClosed(string unit) { OnRewardedVideoClosedEvent?.Invoke(unit); }
}
