/*
 * Drives one banner ad unit through the Android MoPub plugin and tracks its lifecycle in a private
 * Status value. The constructor subscribes to the plugin's static events and starts the SDK unless
 * it is already running or starting. Once the SDK is ready, InitMoPub moves the banner to Init.
 * Load then creates the banner, and the loaded or failed events set Loaded or return it to Init
 * and report through the stored load callback. Show, Hide and Destroy call the plugin and set the
 * status directly.
 */
using UnityEngine;
using PriveLio.Utility;
using PriveLio.Diagnostics;

namespace PriveLio.Promotion
{
	public class MoPubBannerImpl : Promotion.Banner {
		public MoPubBannerImpl(string unitId) {
			this.unitId = unitId;
			this.networkInConfig = "mopub";
			networkAdapterName = "mopub";
			initialized = false;
			// These events are shared by all instances, so the loaded and failed handlers filter
			// on unitId; the SDK-initialized handler does not.
			MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;
			MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
			MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
			MoPubManager.OnAdClickedEvent += OnAdClickedEvent;
			MoPubManager.OnAdExpandedEvent += OnAdExpandedEvent;
			MoPubManager.OnAdCollapsedEvent += OnAdCollapsedEvent;

			// The Initializing flag stops a second instance from starting the SDK while an earlier
			// start is still pending.
			if (!MoPubAndroid.IsSdkInitialized && !MoPubManager.Initializing) {
				MoPubManager.Initializing = true;
				MoPubAndroid.InitializeSdk(this.unitId);
			}
			// An SDK started earlier sends no initialized event to this instance.
			if (MoPubAndroid.IsSdkInitialized) {
				InitMoPub();
			}
		}
		public MoPubBannerImpl(string network, bool bannerOnBottom, string unitId) : this(unitId) {
			this.bannerOnBottom = bannerOnBottom;
		}

		public override bool IsVisibleImpl() {
			return status == Status.Show;
		}

		public override bool IsLoadableImpl() {
			Debugger.Log("MoPubBannerImpl] IsLoadableImpl");
			// The Status declaration order decides these checks: None and Init count as loadable,
			// and Loaded, Show and Hide count as loaded; Loading is neither.
			return status <= Status.Init;
		}

		public override bool IsLoadedImpl() {
			Debugger.Log("MoPubBannerImpl] IsLoadedImpl");
			return status >= Status.Loaded;
		}

        public override int GetBannerHeightInPixel()
        {
			return 50;
		}
				
		public override void Reload() {
			if(!IsLoadableImpl())
			{
				Debugger.Log("MoPubBannerImpl] Reload(). Banner instance is not loadable.");
				return;
			}
			// A refresh happens only while the status is None or Init.
			MoPubAndroid.RefreshBanner(unitId, string.Empty, string.Empty);
		}

		public override void Initialize() {
		}

		public void InitMoPub()
        {
			MoPubAndroid.LoadBannerPluginsForAdUnits(new[] { unitId });
			status = Status.Init;
			initialized = true;
		}

		public override void Load (System.Action<bool> callback = null)
		{
			// Only None or Init get past this point; a call made while Loading or later is dropped
			// without invoking the callback.
			if (status != Status.None && !IsLoadableImpl ()) {
				Debugger.Log ("MoPubBannerImpl] Load(). Banner instance is not loadable.");
				return;
			}
			if (!MoPubAndroid.IsSdkInitialized || !initialized)
            {
				Debugger.Log("MoPubBannerImpl] Load(). is not sdkInitialized");
				if (callback != null) {
					callback(false);
				}
				// For example, if Load is called before the SDK is ready, the caller gets false at
				// once, and one second later the banner retries itself with a callback that shows
				// it on success; this repeats every second until initialization completes.
				TaskManager.DoSecondsAfter(() => {
					status = Status.Init;
					Load((bool success)=>{if(success){ Show();};});
				}, 1);
				return;
			}			

			if (callback != null) {
				// Without a new callback, the previous OnAdLoad is kept and receives the next load
				// result.
				admanagerCallback.OnAdLoad = callback;
			}
			status = Status.Loading;

			MoPubAndroid.CreateBanner(unitId, bannerOnBottom ? MoPubBase.AdPosition.BottomCenter : MoPubBase.AdPosition.TopCenter);
        }
        
        public override void Show() {
			Debugger.Log("MoPubBannerImpl] Show()");
			MoPubAndroid.ShowBanner(unitId, true);
			status = Status.Show;
		}
        
        public override void Hide() {
			Debugger.Log("MoPubBannerImpl] Hide()");
			MoPubAndroid.ShowBanner(unitId, false);
			status = Status.Hide;
		}

		public override void Destroy()
		{
			Debugger.Log("MoPubBannerImpl] Destroy()");
			MoPubAndroid.DestroyBanner(unitId);
			// Destroy returns to Init rather than None, so a later Load can create the banner
			// again.
			status = Status.Init;
		}

		private string unitId;
		private string networkInConfig, networkAdapterName;
		private bool initialized;
		private bool bannerOnBottom = true;

		private Status status = Status.None;

		/// <summary>
		/// The comparisons in the Is…Impl methods rely on this order, so inserting or reordering
		/// values changes which states count as loadable or loaded.
		/// </summary>
		protected enum Status {
			None,
			Init,
			Loading,
			Loaded,
			Show,
			Hide,
		}

		#region Listeners
		private void OnSdkInitializedEvent(string adUnitId) {
			Debugger.Log("MoPubBannerImpl] OnSdkInitiailzedEvent");
			InitMoPub();
		}

		private void OnAdLoadedEvent(string adUnitId, float height) {
			Debugger.Log("MoPubBannerImpl] OnAdLoadedEvent");
			if (adUnitId != unitId) {
				return;
			}
			status = Status.Loaded;
			Platform.SafeCallback<bool>(admanagerCallback.OnAdLoad, true);
		}

		private void OnAdFailedEvent(string adUnitId, string error) {
			Debugger.Log("MoPubBannerImpl] OnAdFailedEvent");
			if (adUnitId != unitId) {
				return;
			}
			// A failure returns the banner to Init so that a later Load or Reload is accepted.
			status = Status.Init;
			Platform.SafeCallback<bool>(admanagerCallback.OnAdLoad, false);
		}

		private void OnAdClickedEvent(string adUnitId) {
			Debugger.Log("MoPubBannerImpl] OnAdClickedEvent - AdapterClassName : " + networkAdapterName);
			// A click is logged as an analytics event with a zero amount, and then a recover point
			// named "click" is set.
			DWATTHelper.logEvent("impression_v3", new System.Object[] { "success", "banner", networkAdapterName, AdManager.AdType.BANNER, 0.0f });
			Platform.SetRecoverPoint("click");
		}

		private void OnAdExpandedEvent(string adUnitId) {
		}

		private void OnAdCollapsedEvent(string adUnitId) {
		}

		#endregion
	}
}
