/*
 * Boots the app at launch. Awake sets up data storage, the platform layer and Facebook, sends
 * day-1 and day-3 AppsFlyer events, sets frame rate, scene transitions and input, warms the tile
 * pool and runs one-off data repairs. Start wires item and message callbacks, sets push and ads
 * from settings and purchases, records Firebase properties and loads MainScene. Quit unhooks those
 * callbacks, and both quit and pause refresh the wake-up push.
 */
using PriveLio;
using Firebase.Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;

using Facebook.Unity;
using PriveLio.Store;

public class Director : MonoBehaviour
{
	public static string[] LEVEL_KEYS = new string[] { "tutorial", "regular", "art", "regular2", "wall", "5x5", "6x6", "7x7", "8x8", "9x9", "10x10", "11x11", "12x12", "13x13", "Pro", "wall2", "extreme", "christmas", "extreme2", "maze", "regularpro1", "regularpro2", "14x14", "bonus", "rectangle", "rectangle2", "Pro2", "tower", "tower2" };

	/// <summary>
	/// Holds only the latest message from ControlCenter; each arrival overwrites it.
	/// </summary>
	public static ControlCenter.Msg msgReceive;

	[SerializeField]
	private WakeUpPush wakeUpPush;

	static bool sendTokenToAppsFlyer = false;

	void Awake()
	{
		DataContainer<Data.Root>.SetPostfix("MASTER");
		PriveLio.Platform.Init();

		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		else
		{
			FB.Init(
				delegate {
					FB.ActivateApp();
				}
			);
		}

		// Matches only on exactly the first or third day after install; each PlayerPrefs flag
		// limits its event to one send, even across several launches that day.
		if (DateTime.Now.Date == Profile.InstallTime.AddDays(1))
		{
			if (PlayerPrefs.GetInt("af_d1") == 0)
			{
				PlayerPrefs.SetInt("af_d1", 1);
				AppsFlyer.trackRichEvent("af_d1", new Dictionary<string, string>() { { "af_d1", "1" } });
			}
		}
		else if (DateTime.Now.Date == Profile.InstallTime.AddDays(3))
		{
			if (PlayerPrefs.GetInt("af_d3") == 0)
			{
				PlayerPrefs.SetInt("af_d3", 1);
				AppsFlyer.trackRichEvent("af_d3", new Dictionary<string, string>() { { "af_d3", "1" } });
			}
		}


		Application.targetFrameRate = 60;

		Scene.EnableAndroidEscapeEvent = true;

		Scene.TransitionName = "Spotlight";
		Scene.SceneChangeTime = 1;

		Input.multiTouchEnabled = false;

		Handheld.StopActivityIndicator();

		// 13 * 13 = 169 tiles are pooled up front.
		BMPool.WarmUpItem("tile", 13 * 13);

		// Both repairs gate on old installs at or below the same version, each behind its own
		// PlayerPrefs flag; the flags are only read here.
		if (VersionManager.IsOldPlayer && VersionManager.iInstalledVersion <= 10202)
		{
			if (PlayerPrefs.GetInt("validateLevelKeys") == 0)
			{
				LocalDataRestoration.Restore();
			}
		}
		if (VersionManager.IsOldPlayer && VersionManager.iInstalledVersion <= 10202)
		{
			if (PlayerPrefs.GetInt("restoreTheRest") == 0)
			{
				RestDataRestoration.Restore();
			}
		}

		if (DateTime.Compare(DateTime.Now, new DateTime(2018, 12, 26)) > 0)
		{
			// OnlyOnce keeps the theme reset to a single run once the fixed date has passed.
			if (AccessOpt.OnlyOnce("setDefaultTheme"))
			{
				DataContainer<Data.Root>.Data.savedata.record.theme = THEME.DEFAULT;
				DataContainer<Data.Root>.Data.savedata.SaveContext();
			}
		}
	}

	void Start()
	{
		Wallet.itemChangedCallback += OnMsgItemChange;
		ControlCenter.OnMessageArrived += OnMessageArrived;

		if (Player.EnableNoti)
		{
			wakeUpPush.Register();
			PushManager.RegisterAll();
		}
		else
		{
			wakeUpPush.UnRegisterAll();
			PushManager.UnRegisterAll();
		}

		// Ads run unless the player is rich or owns at least one adfree item; otherwise an active
		// banner is hidden.
		if (!(UncleBill.IsRich || Wallet.GetItemCount("adfree") > 0))
		{
            Context.AdManager.Run(AdPlot.MAIN);
        }
		else
		{
			if (BannerAnchor.BannerActive)
				BannerAnchor.BannerActive = false;
		}

        if (Context.BMPlatform.isFirstRun)
        {
            // On first run, interstitials are held off for 180 seconds.
            Context.AdManager.SkipInterstitial(180f);
        }

		if (PriveLio.Platform.CheckAndFixedFirebase)
		{
			var country = NativeInterface.GetCurrentLocaleID();
			FirebaseAnalytics.SetUserProperty("push_off", (Player.EnableNoti ? "0" : "1"));
			FirebaseAnalytics.SetUserProperty("contryCode", country);
		}

		Scene.ChangeTo("MainScene");

		// The daily reward popup needs a non-first run, a reward available today and a finished
		// tutorial.
		if (!Context.BMPlatform.isFirstRun)
		{
			DailyReward.KickOff();
		}

		if (!Context.BMPlatform.isFirstRun)
		{
			if (DailyReward.IsAvailableReceiveToday() && PlayerPrefs.GetInt("TutoDone") == 1)
			{
				BMSoundHelper.Play("popup", false);
				Scene.ShowPopup("DailyRewardPopup");
			}
		}
	}

	void OnMsgItemChange(InventoryItem item, int count)
	{
		// Every wallet change re-checks the same condition as Start, so buying adfree stops ads
		// without a restart.
		if (UncleBill.IsRich || Wallet.GetItemCount("adfree") > 0)
		{
			Context.AdManager.Stop();
		}
	}

	private void OnMessageArrived(ControlCenter.Msg msg)
	{
		msgReceive = msg;
	}

	private void OnApplicationQuit()
	{
		ControlCenter.OnMessageArrived -= OnMessageArrived;
		Wallet.itemChangedCallback -= OnMsgItemChange;

		wakeUpPush.Refresh();
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			wakeUpPush.Refresh();
		}
	}
}
