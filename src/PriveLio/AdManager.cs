using UnityEngine;
using PriveLio.Promotion;

namespace PriveLio
{
	/// <summary>
	/// Runs the ads: a banner at the bottom, an interstitial when the scene changes (at most once a minute,
	/// not within a skip window), and the rewarded video that RewardManager shows. Context.AdManager.
	/// </summary>
	public class AdManager
	{
		public enum AdType { BANNER, INTERSTITIAL, VIDEO }

		const string BannerUnit = "banner-unit", InterstitialUnit = "interstitial-unit", VideoUnit = "video-unit";
		const float InterstitialGap = 60f;

		public bool Running { get; private set; }
		/// <summary>Set when a rewarded video shows; the next interstitial is then left out.</summary>
		public bool VideoAdShown;

		MoPubBannerImpl banner;
		Interstitial interstitial;
		Video video;
		int runs;
		float noInterstitialUntil;
		bool skipOnce;
		string lastScene;

		/// <summary>The rewarded video (made and loaded on first use, also for players without ads).</summary>
		public Video Video
		{
			get
			{
				if (video == null)
				{
					video = new MoPubVideoImpl("mopub", VideoUnit);
					if (MoPubAndroid.IsSdkInitialized) video.Initialize();
					WhenSdkReady(() => video.Load());
				}
				return video;
			}
		}

		public void Run(AdPlot plot)
		{
			if (Running) return;
			Running = true;
			Debug.Log("AdManager] Run " + plot);
			if (banner == null)
			{
				banner = new MoPubBannerImpl(BannerUnit);
				interstitial = new MoPubInterstitialImpl(InterstitialUnit);
				if (MoPubAndroid.IsSdkInitialized)
				{
					banner.InitMoPub();
					interstitial.Initialize();
				}
			}
			// The rewarded video is made and loaded with the other ads.
			Video made = Video;
			WhenSdkReady(() =>
			{
				if (!Running) return;
				banner.Load(ok => { if (ok && Running) ShowBanner(); });
				interstitial.Load();
			});
			lastScene = CurrentSceneName();
			int run = ++runs;
			TaskManager.DoSecondsAfter(() => Watch(run), 1f);
		}

		public void Stop()
		{
			if (!Running) return;
			Running = false;
			Debug.Log("AdManager] Stop");
			banner.Hide();
			banner.Destroy();
			BannerAnchor.BannerActive = false;
		}

		public void SkipInterstitial(float seconds)
		{
			noInterstitialUntil = Mathf.Max(noInterstitialUntil, Time.time + seconds);
		}

		public void SkipInterstitialOnce()
		{
			skipOnce = true;
		}

		void ShowBanner()
		{
			banner.Show();
			BannerAnchor.BannerActive = true;
		}

		/// <summary>Once a second while running: an interstitial when the scene has changed.</summary>
		void Watch(int run)
		{
			if (!Running || run != runs) return;
			string scene = CurrentSceneName();
			if (scene != lastScene)
			{
				// the first scene up (the start) is not a change
				if (lastScene != null) ShowInterstitial(scene);
				lastScene = scene;
			}
			TaskManager.DoSecondsAfter(() => Watch(run), 1f);
		}

		void ShowInterstitial(string zone)
		{
			if (skipOnce || VideoAdShown)
			{
				skipOnce = VideoAdShown = false;
				return;
			}
			if (Time.time < noInterstitialUntil || !interstitial.IsLoaded) return;
			SkipInterstitial(InterstitialGap);
			interstitial.Show(zone, null, clicked => Debug.Log("AdManager] interstitial closed" + (clicked ? " (clicked)" : "")));
		}

		static string CurrentSceneName()
		{
			GameObject scene = Scene.CurrentScene();
			return scene != null ? scene.name : null;
		}

		/// <summary>Runs action once the ad SDK is up (the adapters initialise on the same event, before this).</summary>
		static void WhenSdkReady(System.Action action)
		{
			if (MoPubAndroid.IsSdkInitialized)
			{
				action();
				return;
			}
			System.Action<string> once = null;
			once = unit =>
			{
				MoPubManager.OnSdkInitializedEvent -= once;
				action();
			};
			MoPubManager.OnSdkInitializedEvent += once;
		}
	}
}
