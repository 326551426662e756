/*
 * Wraps the MoPub Android plugin as two ad adapters, one for interstitials and one for rewarded
 * videos, each moving its own Status from Init through Loading, Loaded and Show and back to Init.
 * Each constructor subscribes to the static MoPubManager events and starts SDK initialization only
 * if no other adapter has; Initialize runs once the SDK reports ready and must run before Load
 * sends any request. Load results reach the ad manager through admanagerCallback.OnAdLoad, and
 * failures schedule a fresh load after 30 seconds. Show pauses the AudioListener and records the
 * zone and start time, and the close or dismiss event restores audio, reports the click or reward
 * outcome, and loads the next ad. The handlers never read their adUnitId argument.
 */
using UnityEngine;
using System;

using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Promotion;
using System.Collections.Generic;

namespace PriveLio.Promotion
{
    /// <summary>
    /// Interstitial adapter for a single MoPub ad unit key; impression steps are logged through
    /// DWATTHelper as chance, loaded, delay and success or fail.
    /// </summary>
    public class MoPubInterstitialImpl : Interstitial
    {
        string interstitialKey;
        string networkInConfig;
        string adNetwork;
        string networkAdapterName;
        bool initialized = false;

        /// <summary>
        /// Time.realtimeSinceStartup taken in Show; the shown event subtracts it to log the display
        /// delay.
        /// </summary>
        float showInvokeTime = 0;
        string targetZone;
        /// <summary>
        /// AudioListener.pause as it was before Show forced it on, put back on dismiss.
        /// </summary>
        bool alBak = false;

        /// <summary>
        /// Set by the click event, cleared when an ad loads, and read on dismiss to pick success or
        /// fail.
        /// </summary>
        bool didClicked = false;

        /// <summary>
        /// Holds the enum's default value until Initialize sets Init.
        /// </summary>
        Status status;

        public MoPubInterstitialImpl(string key)
        {
            interstitialKey = key;
            networkInConfig = "mopub";
            adNetwork = "mopub";
            networkAdapterName = "mopub";

            initialized = false;

            MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;
            MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
            MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
            MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
            MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
            MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
            MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;


            // MoPubManager.Initializing is shared by every adapter, so only the first one built
            // before the SDK is ready starts initialization, using its own key.
            if (!MoPubAndroid.IsSdkInitialized && !MoPubManager.Initializing)
            {
                MoPubManager.Initializing = true;
                MoPubAndroid.InitializeSdk(interstitialKey);
            }
            // When the SDK is already up, the init event may not come again, so Initialize runs
            // here; otherwise OnSdkInitializedEvent calls it later.
            if (MoPubAndroid.IsSdkInitialized) Initialize();

        }


        public override void Initialize()
        {
            Debugger.Log("MoPubInterstitialImpl] Initialize()");
            // Registers plugins for this unit, then sets Init and the initialized flag that Load
            // checks.
            MoPubAndroid.LoadInterstitialPluginsForAdUnits(new string[] { interstitialKey });
            status = Status.Init;
            initialized = true;
        }

        public override bool IsLoadedImpl()
        {
            Debugger.Log("MoPubInterstitialImpl] Interstitial.IsLoadedImpl() : " + status);
            return status == Status.Loaded;
        }

        public override bool IsLoadableImpl()
        {
            // Loading, Loaded and Show all block a new load; only None and Init allow one.
            return (status == Status.None || status == Status.Init);
        }

        /// <summary>
        /// Only resets status to Init; the event subscriptions made in the constructor stay in
        /// place.
        /// </summary>
        public override void Destroy()
        {
            Debugger.Log("MoPubInterstitialImpl] Destory()");
            status = Status.Init;
        }

        public override void Load(Action<bool> adManagerLoadCallback = null)
        {
            // Load goes on when status is None or IsLoadable is true; otherwise it returns without
            // calling the callback.
            if (status != Status.None && IsLoadable == false)
            {
                Debugger.Log("MoPubInterstitialImpl] Load(). Not loadable status : " + status);
                return;
            }

            // Until the SDK and Initialize are both done, the caller hears false at once and Load
            // retries every second with status forced to Init and no callback. If the SDK is ready
            // at 2.5 seconds, the tries at 1 and 2 seconds fail and the one at 3 seconds sends the
            // request.
            if(!MoPubAndroid.IsSdkInitialized || !initialized)
            {
                Debugger.Log("MoPubInterstitialImpl] Load(). is not sdkInitialized");
                if (adManagerLoadCallback != null)
                    adManagerLoadCallback(false);

                // try again...
                TaskManager.DoSecondsAfter(()=> {
                    status = Status.Init;
                    this.Load();
                }, 1f);
                return;
            }

            status = Status.Loading;

            if (adManagerLoadCallback != null)
            {
                // A Load without a callback, as in the retries, keeps the OnAdLoad stored earlier,
                // which the load or fail event then calls.
                admanagerCallback.OnAdLoad = adManagerLoadCallback;
            }
            MoPubAndroid.RequestInterstitialAd(interstitialKey);
        }

        /// <summary>
        /// to show interstitial ads
        /// </summary>
        /// <param name="zone">where the interstitial is shown</param>
        /// <param name="adManagerShownCallback">Action after the interstitial is shown</param>
        /// <param name="adManagerCloseCallback">Action after the interstitial window is closed. Bool value indicates that user has clicked the ad.</param>
        public override void Show(string zone, Action adManagerShownCallback, Action<bool> adManagerCloseCallback)
        {
            Debugger.Assert(IsLoadedImpl(), "MoPubInterstitialImpl] Show() : mopub instance is not loaded");
            DWATTHelper.logEvent("impression_v3", "chance", zone, networkAdapterName, AdType);
            Debugger.Log(GetType().Name + "] Interstitial.Show");

            // The callbacks are stored before the loaded check so the not-loaded branch can still
            // report through OnAdClosed.
            admanagerCallback.OnAdShown = adManagerShownCallback;
            admanagerCallback.OnAdClosed = adManagerCloseCallback;

            if (IsLoadedImpl() == false)
            {
                Debugger.Log("MoPubInterstitialImpl] Interstitial.Show(). MoPub instance is not loaded");
                // On this path the close callback hears false through TaskManager.DoNextFrame
                // rather than inside Show, and audio is left untouched.
                TaskManager.DoNextFrame(() => {
                    if (admanagerCallback.OnAdClosed != null) admanagerCallback.OnAdClosed(false);
                },1);
                return;
            }

            // The earlier pause state is saved before audio is forced off.
            alBak = AudioListener.pause;
            AudioListener.pause = true;

            showInvokeTime = Time.realtimeSinceStartup;
            targetZone = zone;

            // Show keeps Load blocked until the dismiss event sets Init.
            status = Status.Show;
            MoPubAndroid.ShowInterstitialAd(interstitialKey);
        }

        private void OnSdkInitializedEvent(string adUnitId)
        {
            Debug.Log("MoPubInterstitialImpl] OnSdkInitiailzedEvent");
            Initialize();
        }

        private void OnInterstitialLoadedEvent(string adUnitId)
        {
            DWATTHelper.logEvent("impression_v3", "loaded", "", networkAdapterName, AdType);
            status = Status.Loaded;
            // Clearing here keeps a click on the previous ad from counting for this one.
            didClicked = false;
            
            Platform.SafeCallback(admanagerCallback.OnAdLoad, true);

            Debug.Log("MoPubInterstitialImpl] OnInterstitialLoadedEvent : " + status);
        }

        private void OnInterstitialFailedEvent(string adUnitId, string errorCode)
        {
            // After a failure the adapter reports false and then tries a fresh request 30 seconds
            // later, unless a load has started since.
            status = Status.Init;
            // Destroy sets Init again, so the delayed Load below passes Load's status check unless
            // status has moved on.
            Destroy();
            Platform.SafeCallback(admanagerCallback.OnAdLoad, false);
            Debug.Log("MoPubInterstitialImpl] OnInterstitialFailedEvent");

            // try again...
            TaskManager.DoSecondsAfter(() => {
                this.Load();
            }, 30f);
        }

        private void OnInterstitialDismissedEvent(string adUnitId)
        {
            Debug.Log("MoPubInterstitialImpl] OnInterstitialDismissedEvent");

            // The dismiss work runs through TaskManager.ExecuteOnMainThread: log success or fail,
            // send clicks to AppsFlyer with the zone, then reset and reload.
            TaskManager.ExecuteOnMainThread(() =>
            {
                DWATTHelper.logEvent("impression_v3", (didClicked ? "success" : "fail"), targetZone, networkAdapterName, AdType);
                if (didClicked)
                {
                    AppsFlyer.trackRichEvent("af_ad_clicked", new Dictionary<string, string>() { { "af_ad_type", "interstitial" }, { "af_ad_network", networkAdapterName }, { "af_ad_zone", targetZone } });
                }

                // Init has to be set before the Load below, or that Load would find status Show
                // and return.
                status = Status.Init;
                AudioListener.pause = alBak;
                if (admanagerCallback.OnAdClosed != null) admanagerCallback.OnAdClosed(didClicked);

                // Called without a callback, so the OnAdLoad stored by an earlier Load is what
                // hears the result.
                Load();
            });
        }

        private void OnInterstitialExpiredEvent(string adUnitId)
        {
            Debug.Log("MoPubInterstitialImpl] OnInterstitialExpiredEvent");
        }

        private void OnInterstitialShownEvent(string adUnitId)
        {
            Debug.Log("MoPubInterstitialImpl] OnInterstitialShownEvent");
            TaskManager.ExecuteOnMainThread(() =>
            {
                // Delay is seconds from Show to this event: Show at 100.0 and the event at 101.5
                // log 1.5.
                DWATTHelper.logEvent("impression_v3", "delay", targetZone, networkAdapterName, AdType, Time.realtimeSinceStartup - showInvokeTime);
                // Audio is forced off again when the ad actually appears.
                AudioListener.pause = true;
                if (admanagerCallback.OnAdShown != null) admanagerCallback.OnAdShown();
            });
        }

        private void OnInterstitialClickedEvent(string adUnitId)
        {
            Debug.Log("MoPubInterstitialImpl] OnInterstitialClickedEvent");
            didClicked = true;
        }
    }

    /// <summary>
    /// Rewarded video adapter for one unit id; the network name passed in is kept as
    /// networkInConfig while events are logged as mopub.
    /// </summary>
    public class MoPubVideoImpl : Video
    {
        float showInvokeTime = 0;

        string targetZone;

        string unitId;
        string networkAdapterName;
        string networkInConfig;


        private bool initialized = false;
        private bool didClicked = false;
        /// <summary>
        /// Set by the reward event, passed to OnRewarded when the ad closes, then cleared.
        /// </summary>
        private bool isCompleteShow = false;
        private bool alBak = false;

        Status status;

        public MoPubVideoImpl(string network, string key) 
          
        {
            unitId = key;
            networkInConfig = network;
            networkAdapterName = "mopub";

            // Each video adapter builds its own listener, so OnAdClosed and OnRewarded start
            // unset.
            admanagerCallback = new AdManagerCallbackListener();
            initialized = false;

            if (!MoPubAndroid.IsSdkInitialized && !MoPubManager.Initializing)
            {
                MoPubManager.Initializing = true;
                MoPubAndroid.InitializeSdk(unitId);
            }

            MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;
            MoPubManager.OnRewardedVideoLoadedEvent += OnAdLoaded;
            MoPubManager.OnRewardedVideoFailedEvent += OnAdFailedToLoad;
            MoPubManager.OnRewardedVideoShownEvent += OnAdOpening;
            MoPubManager.OnRewardedVideoClickedEvent += OnAdLeavingApplication;
            MoPubManager.OnRewardedVideoClosedEvent += OnAdClosed;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnAdRewarded;
            if (MoPubAndroid.IsSdkInitialized) Initialize();
        }

        public override bool IsLoadedImpl()
        {
            Debugger.Log("MopubVideoImpl] IsLoaded()");
            return status == Status.Loaded;
        }

        public override bool IsLoadableImpl()
        {
            Debugger.Log("MoPubVideoImpl] IsLoadable()");
            return (status == Status.None || status == Status.Init);
        }

        /// <summary>
        /// Removes all seven handlers added in the constructor; status is left as it is.
        /// </summary>
        public override void Destroy()
        {
            Debugger.Log("MoPubVideoImpl] Destroy()");

            MoPubManager.OnSdkInitializedEvent -= OnSdkInitializedEvent;
            MoPubManager.OnRewardedVideoLoadedEvent -= OnAdLoaded;
            MoPubManager.OnRewardedVideoFailedEvent -= OnAdFailedToLoad;
            MoPubManager.OnRewardedVideoShownEvent -= OnAdOpening;
            MoPubManager.OnRewardedVideoClickedEvent -= OnAdLeavingApplication;
            MoPubManager.OnRewardedVideoClosedEvent -= OnAdClosed;
            MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnAdRewarded;
        }

        public override void Initialize()
        {
            Debugger.Log("MoPubVideoImpl] Initialize()");
            MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(new string[] { unitId });
            status = Status.Init;
            initialized = true;
        }

        /// <summary>
        /// Asks the SDK directly whether a video is ready, whatever status says.
        /// </summary>
        public override bool IsAvailableImpl()
        {
            Debugger.Log("MoPubVideoImpl] IsAvailable()");
            return MoPubAndroid.HasRewardedVideo(unitId);
        }

        public override void Load(Action<bool> adManagerLoadCallback = null)
        {
            Debugger.Log("MoPubVideoImpl] Load()");

            // Before SDK init the caller hears false and Load retries every second without a
            // callback, leaving status as it is.
            if (!MoPubAndroid.IsSdkInitialized || !initialized)
            {
                // try again...
                if (adManagerLoadCallback != null) adManagerLoadCallback(false);

                TaskManager.DoSecondsAfter(() =>
                {
                    this.Load();
                }, 1f);

                return;
            }
            
            // Only a load from Init sends a request, and it sets Loading, so repeated calls before
            // the load event send none. Any other status reports false and checks again 3 seconds
            // later, loading then only if the status is back at Init.
            if (status != Status.Init)
            {
                if (adManagerLoadCallback != null) adManagerLoadCallback(false);

                // try again...
                TaskManager.DoSecondsAfter(() =>
                {
                    if (status == Status.Init) this.Load();
                }, 3f);

                return;
            }

            if (adManagerLoadCallback != null)
            {
                // Only a non-null callback replaces the stored OnAdLoad, so the retries keep the
                // first caller's.
                admanagerCallback.OnAdLoad = adManagerLoadCallback;
            }
            status = Status.Loading;
            MoPubAndroid.RequestRewardedVideo(unitId);
        }

        public override void Show(string zone, Action<bool> adManagerRewardedCallback)
        {
            Debugger.Log("MoPubVideoImpl] Video.Show()");
            DWATTHelper.logEvent("impression_v3", "chance", zone, networkAdapterName, AdType);
            // When no ad is loaded, OnAdClosed (if set) and the reward callback hear false at
            // once, and the reward callback is not stored.
            if (IsLoaded == false)
            {
                if (admanagerCallback.OnAdClosed != null) admanagerCallback.OnAdClosed(false);
                if (adManagerRewardedCallback != null) adManagerRewardedCallback(false);
                return;
            }
            if (adManagerRewardedCallback != null)
            {
                // A null reward callback keeps any earlier one; OnAdClosed clears it after each
                // close.
                admanagerCallback.OnRewarded = adManagerRewardedCallback;
            }
            alBak = AudioListener.pause;
            status = Status.Show;
            AudioListener.pause = true;

            showInvokeTime = Time.realtimeSinceStartup;
            targetZone = zone;

            // Flags on Context.AdManager that a video ad is being shown, then asks the SDK to show
            // it with a null second argument.
            Context.AdManager.VideoAdShown = true;
            MoPubAndroid.ShowRewardedVideo(unitId, null);
        }

        #region Implements Admanager callback funcitons
        private void OnSdkInitializedEvent(string adUnitId)
        {
            Debug.Log("MoPubVideoImpl] OnSdkInitiailzedEvent");
            Initialize();
        }

        private void OnAdLoaded(string unitId)
        {
            Debugger.Log("MoPubVideoImpl] OnAdLoaded");
            status = Status.Loaded;
            // Clearing the click flag keeps an earlier click from counting for this video.
            didClicked = false;
            DWATTHelper.logEvent("impression_v3", "loaded", "", networkAdapterName, AdType); 
            if (admanagerCallback.OnAdLoad != null) admanagerCallback.OnAdLoad(true);
        }

        /// <summary>
        /// Status stays Loading for the 30 seconds, so any Load in that time reports false and
        /// schedules a check; when the delay ends, status becomes Init and a load request goes out.
        /// </summary>
        private void OnAdFailedToLoad(string unitId, string errorMsg)
        {
            Debugger.Log("MoPubVideoImpl] OnAdFailedToLoad");

            if (admanagerCallback.OnAdLoad != null) admanagerCallback.OnAdLoad(false);

            // try again...
            TaskManager.DoSecondsAfter(() =>
            {
                status = Status.Init;
                this.Load();
            }, 30f);

            Debugger.Log("MoPubVideoImpl] OnAdFailedToLoad Reason : " + errorMsg);
        }

        /// <summary>
        /// The delay is logged on the event's thread, while the recover point is set through the
        /// main thread queue.
        /// </summary>
        private void OnAdOpening(string unitId)
        {
            Debugger.Log("MoPubVideoImpl] OnAdOpening");
            DWATTHelper.logEvent("impression_v3", "delay", targetZone, networkAdapterName, AdType, Time.realtimeSinceStartup - showInvokeTime);

            TaskManager.ExecuteOnMainThread(()=> {
                Platform.SetRecoverPoint("rewardvideoads");
            });
        }

        private void OnAdLeavingApplication(string unitId)
        {
            Debugger.Log("MoPubVideoImpl] OnAdLeavingApplication");
            didClicked = true;
        }

        void OnAdClosed(string unitId)
        {
            Debugger.Log("MoPubVideoImpl] OnAdClosed");

            // The click is read now: it is cleared below, before the queued logging runs.
            bool clicked = didClicked;
            TaskManager.ExecuteOnMainThread(() =>
            {
                DWATTHelper.logEvent("impression_v3", (clicked ? "success" : "fail"), targetZone, networkAdapterName, (AdType));
                if (clicked)
                {
                    AppsFlyer.trackRichEvent("af_ad_clicked", new Dictionary<string, string>() { { "af_ad_type", "rewardvideo" }, { "af_ad_network", networkAdapterName }, { "af_ad_zone", "rewardvideo" } });
                }
            });

            // Status returns to Init before the reward callback and the final Load, so that Load
            // can send the next request.
            Scene.Unlock();
            status = Status.Init;
            AudioListener.pause = alBak;
            // The reward callback hears true only if OnAdRewarded fired before the close, and it
            // is cleared so each show reports once.
            if (admanagerCallback.OnRewarded != null)
                admanagerCallback.OnRewarded(isCompleteShow);
            admanagerCallback.OnRewarded = null;
            isCompleteShow = false;
            didClicked = false;

            Load();
        }

        /// <summary>
        /// The reward name and count are ignored; the event only marks the show as complete.
        /// </summary>
        private void OnAdRewarded(string unitId, string rewardname, float count)
        {
            Debugger.Log("MoPubVideoImpl] OnAdRewarded");
            isCompleteShow = true;
        }
        #endregion
    }

}
