/*
 * Runs the daily attendance popup: it lays out seven day icons, lets the player claim today's
 * hints, and plays that day's icon animation before closing itself. OnEnterPopup builds the icons
 * once from the pool and refreshes them on every entry. OnClickGet pays the hints and starts
 * CoGetAnimation, and the ad button grants one extra hint before going through OnClickGet. While
 * enableSkip is set, a mouse press during the first second calls Skip, which stops the animation
 * coroutine and runs CoSkip to show the end state and close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PriveLio;
using UnityEngine;

public class DailyRewardPopupHandler : MonoBehaviour, IPopupWnd
{
	/// <summary>
	/// Icons in day order, index i holding rewardDay i + 1; kept across entries so the pool is
	/// drawn from only once.
	/// </summary>
	List<DailyRewardIcon> DRIcons = new List<DailyRewardIcon>();
	[SerializeField] Transform dayRoot;
	/// <summary>
	/// Local positions by icon index: days 1-4 on the upper row at y 1, days 5-7 centred on the
	/// lower row at y -2.
	/// </summary>
	readonly Vector3[] DRIconsPos = new Vector3[]
	{
		new Vector3(-3.3f, 1f, 0f),
		new Vector3(-1.1f, 1f, 0f),
		new Vector3(1.1f, 1f, 0f),
		new Vector3(3.3f, 1f, 0f),
		new Vector3(-2.2f, -2f, 0f),
		new Vector3(0f, -2f, 0f),
		new Vector3(2.2f, -2f, 0f),
	};

	[SerializeField] GameObject coloredPaper;
	[SerializeField] bool enableSkip = true;
	[SerializeField] float afterSkipDelay = 1.25f;
	[SerializeField] Transform getBtn;

	[SerializeField] Transform rewardBtn;
	[SerializeField] Transform description;
	[SerializeField] float closeSpeed;
	Coroutine getAnimation;

	public void DoDataExchange() { }

	public void OnEnterPopup(object param)
	{
		// The ad layout is used only when a video is ready and RewardManager.Check passes for the
		// Daily5 key that OnClickRewardBtn counts up.
		var watchAdAvailable = RewardManager.IsVideoAvailable() && RewardManager.Check("Daily5");

		if (watchAdAvailable)
		{
			dayRoot.localPosition = new Vector3(0f, 0.5f, -1f);
			description.localPosition = new Vector3(0f, 4.3f, -1f);
			getBtn.localPosition = new Vector3(0f, -3.65f, -3f);
			rewardBtn.gameObject.SetActive(true);
		}
		else
		{
			dayRoot.localPosition = new Vector3(0f, 0f, -1f);
			description.localPosition = new Vector3(0f, 4f, -1f);
			getBtn.localPosition = new Vector3(0f, -4.5f, -3f);
			rewardBtn.gameObject.SetActive(false);
		}

		// Icons are created only on the first entry; later entries reuse them and just refresh.
		if (DRIcons.Count == 0)
		{
			for (int i = 0; i < 7; i++)
			{
				GameObject obj = BMPool.GetItem("dailyRewardIcon", dayRoot);
				obj.transform.localPosition = DRIconsPos[i];
				var icon = obj.GetComponent<DailyRewardIcon>();
				icon.rewardDay = (i + 1);
				DRIcons.Add(icon);
			}
		}
		// Colliders are re-enabled because a claim disables them, and the confetti that
		// CoGetAnimation shows is hidden again.
		getBtn.GetComponent<BoxCollider>().enabled = true;
		rewardBtn.GetComponent<BoxCollider>().enabled = true;
		coloredPaper.SetActive(false);
		DRIcons.ForEach(i => i.RefreshUI());
	}

	/// <summary>
	/// Removes Skip in case the popup closes while it is still subscribed; removing a handler that
	/// is not attached does nothing.
	/// </summary>
	public void OnLeavePopup() { InputManagerWithStylusPen.onMouseDown -= Skip; }

	void OnEscape()
	{
		BMSoundHelper.Play("button_back", false, 1f);
		Scene.ClosePopup("DailyRewardPopup", null);
	}

	void OnClickX()
	{
		OnEscape();
	}

	void OnClickGet()
	{
		BMSoundHelper.Play("button_click", false, 1f);
		var dailyRewardDay = DailyReward.GetRewardDay(default(DateTime));
		// A day outside 0..6 grants 3 hints instead of indexing rewardHintCount, and shows the
		// nearest day's icon, as CoSkip does.
		var hintCount = (dailyRewardDay < 0 || dailyRewardDay >= 7) ? 3 : DailyReward.rewardHintCount[dailyRewardDay];
		// Disabling both buttons before paying out keeps a second tap from claiming twice.
		getBtn.GetComponent<BoxCollider>().enabled = false;
		rewardBtn.GetComponent<BoxCollider>().enabled = false;
		DailyReward.Receive(-1);
		// Hints are granted before any animation runs, so skipping or closing early loses nothing.
		Wallet.Gain("hint", hintCount, "attend");

		// Skip is subscribed only when enabled; CoGetAnimation removes it again after one second.
		if (enableSkip)
			InputManagerWithStylusPen.onMouseDown += Skip;

		getAnimation = StartCoroutine(CoGetAnimation(DRIcons[Mathf.Clamp(dailyRewardDay, 0, 6)]));
	}

	void OnClickRewardBtn()
	{
		// The callback runs after the ad. It adds 1 hint, counts Daily5 against its limit, and
		// stores the flag that RefreshHintCount adds to the icon. OnClickGet then pays the day's
		// table value as well: with a table value of 2 the player gains 3 and the icon shows 3.
		RewardManager.ShowVideoAd("MainScene", () =>
		{
			Wallet.Gain("hint", 1, "ads");
			rewardBtn.GetComponent<BoxCollider>().enabled = false;
			RewardManager.AddLimitCount("Daily5");
			// The key uses the 1-based day (index + 1), matching the rewardDay that
			// DailyRewardIcon reads.
			PlayerPrefs.SetInt("IsReceivedDailyReward" + (DailyReward.GetRewardDay(default(DateTime)) + 1), 1);
			PlayerPrefs.Save();
			DRIcons[DailyReward.GetRewardDay(default(DateTime))].RefreshHintCount();

			OnClickGet();
		});
	}

	IEnumerator CoGetAnimation(DailyRewardIcon DRIcon)
	{
		// Timeline: the animation starts at 0 s, skipping ends at 1 s, sound and confetti come at
		// 2 s, and the popup closes closeSpeed seconds later.
		DRIcon.ShowGetAnimation();

		yield return new WaitForSeconds(1f);

		InputManagerWithStylusPen.onMouseDown -= Skip;

		yield return new WaitForSeconds(1f);

		BMSoundHelper.Play("giftbox_reward", false, 1f);
		coloredPaper.SetActive(true);

		yield return new WaitForSeconds(closeSpeed);
		OnEscape();
	}

	void Skip()
	{
		// Unsubscribing first means a second press cannot run Skip again.
		InputManagerWithStylusPen.onMouseDown -= Skip;

		if (getAnimation != null)
			StopCoroutine(getAnimation);

		// Started by name, so the string must match the CoSkip method.
		if (gameObject != null)
			StartCoroutine("CoSkip");
	}

	IEnumerator CoSkip()
	{
		var rewardDay = 0;

		var calculagted = DailyReward.GetRewardDay(default(DateTime));
		// An out-of-range day is logged with its value and the start date, then clamped: -1 shows
		// icon 0 and 9 shows icon 6.
		if (calculagted < 0)
		{
			DWATTHelper.logEvent("invalidRewardDay", 
                                 "rewardDay_" + calculagted, 
                                 "startDate_" + DailyReward.StartDate.ToString("yyyy/MM/dd"));
			rewardDay = 0;
		} 
		else if(calculagted > 6)
		{
			DWATTHelper.logEvent("invalidRewardDay", 
                                 "rewardDay_" + calculagted, 
                                 "startDate_" + DailyReward.StartDate.ToString("yyyy/MM/dd"));
			rewardDay = 6; 
		} 
		else
		{
			rewardDay = calculagted;
		}

		DRIcons[rewardDay].SkipAnimation();

		// afterSkipDelay (1.25 s by default) keeps the end state visible before closing.
		yield return new WaitForSeconds(afterSkipDelay);

		OnEscape();
	}
}
