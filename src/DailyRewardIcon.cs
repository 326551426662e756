/*
 * Draws one day's slot in the daily reward grid and plays its claim animation. RefreshUI sets the
 * resting look from DailyReward's received and passed state for the 0-based index rewardDay - 1.
 * ShowGetAnimation makes the opened box, shadow and check active but transparent, then fires the
 * Animator's "show" trigger. SkipAnimation jumps straight to the end state instead. The small
 * private fade, dust and hint methods change the same objects that the animation ends on.
 */
using System;
using PriveLio;
using UnityEngine;

public class DailyRewardIcon : BMRecycler
{
	[SerializeField] GameObject check;
	[SerializeField] GameObject x;
	[SerializeField] GameObject numLabelGO;
	[SerializeField] tk2dTextMesh numLabel;
	[SerializeField] GameObject shadow;
	[SerializeField] GameObject box_opened;
	[SerializeField] GameObject box_closed;
	[SerializeField] tk2dTextMesh title;

	[SerializeField] GameObject dust;
	[SerializeField] tk2dSprite hintSprite;

	[SerializeField] Effect effect;
	[SerializeField] float animSpeed;

	/// <summary>
	/// 1-based day shown on the slot (Day1..Day7); each DailyReward lookup subtracts one, so
	/// rewardDay 3 reads index 2.
	/// </summary>
	public int rewardDay;

	public void RefreshUI()
	{
		// Matches when today's index equals this slot's: with rewardDay 3 and GetRewardDay
		// returning 2, the title reads "Today" in yellow.
		if (DailyReward.GetRewardDay(DateTime.Now) == rewardDay - 1)
		{
			title.text = "Today";
			title.color = new Color32(255, 217, 5, 255);
		}
		else
		{
			title.text = "Day" + rewardDay;
			title.color = new Color(1f, 1f, 1f, 1f);
		}

		RefreshHintCount();

		var received = DailyReward.Received(rewardDay - 1);
		var passDay = DailyReward.PassDay(rewardDay - 1);
		var todayReward = (DailyReward.GetRewardDay(DateTime.Now) == rewardDay - 1) && !received;

		// Resting states: a passed day gets the shadow, a received one the check (otherwise the
		// x), the count shows once either holds, and the closed box shows only while neither does.
		shadow.SetActive(passDay);
		check.SetActive(received);
		x.SetActive(!received);
		numLabelGO.SetActive(passDay || received);
		box_closed.SetActive(!passDay && !received);
		box_opened.SetActive(false);
		// Today's unclaimed slot drops the shadow, check and x, leaving only the closed box for
		// the claim animation.
		if (todayReward == true)
		{
			shadow.SetActive(false);
			check.SetActive(false);
			x.SetActive(false);
		}

		// Rebind resets the Animator to its default state after the objects above are set.
		GetComponent<Animator>().Rebind();
	}

	public void RefreshHintCount()
	{
		// Base hints from rewardHintCount plus the stored flag for this 1-based day, which
		// defaults to 0 and is set to 1 after the ad bonus: a table value of 2 then shows 3.
		var count = DailyReward.rewardHintCount[rewardDay - 1] + PlayerPrefs.GetInt("IsReceivedDailyReward" + rewardDay, 0);
		numLabel.text = count.ToString();
	}

	public void ShowGetAnimation()
	{
		// Objects the animation reveals are switched on at zero alpha, so they start invisible and
		// can be faded in.
		numLabelGO.SetActive(false);

		box_opened.SetActive(true);
		box_opened.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);

		shadow.SetActive(true);
		shadow.GetComponent<tk2dSprite>().color = new Color(0f, 0f, 0f, 0f);

		check.SetActive(true);
		check.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);

		GetComponent<Animator>().speed = animSpeed;
		GetComponent<Animator>().SetTrigger("show");
	}

	public void SkipAnimation()
	{
		// Rebind stops the running claim animation before the end state is written directly: no
		// visible box, shadow at 0.3 alpha, check and hint opaque.
		GetComponent<Animator>().Rebind();
		numLabelGO.SetActive(true);

		box_opened.SetActive(true);
		box_opened.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);

		box_closed.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);

		shadow.SetActive(true);
		shadow.GetComponent<tk2dSprite>().color = new Color(0f, 0f, 0f, 0.3f);

		check.SetActive(true);
		check.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);

		hintSprite.color = new Color(1f, 1f, 1f, 1f);

		PlayOpenSound();
	}

	void FadeOutBox_closed()
	{
		effect.FadeOut(box_closed, 0.2f);
	}

	void FadeInBox_opened()
	{
		effect.FadeIn(box_opened, 0.3f);
	}

	void FadeOutBox_opened()
	{
		effect.FadeOut(box_opened, 0.3f);
	}

	void FadeInNumLabel()
	{
		// Shows the count at once; despite the name there is no fade.
		numLabelGO.SetActive(true);
	}

	void FadeInShadow()
	{
		// Fades the shadow to the same 0.3-alpha black and the check in over 0.5 s, matching
		// SkipAnimation's end state.
		effect.ChangeColor(shadow, 0.5f, new Color(0f, 0f, 0f, 0.3f));
		effect.FadeIn(check, 0.5f);
	}

	void ActivateDust()
	{
		dust.SetActive(true);
	}

	void DeactivateDust()
	{
		dust.SetActive(false);
	}

	void PlayOpenSound()
	{
		BMSoundHelper.Play("giftbox_open", false, 1f);
	}

	void HideHint()
	{
		// The hint toggles change alpha only; the sprite stays active.
		hintSprite.color = new Color(1f, 1f, 1f, 0f);
	}
	void ShowHint()
	{
		hintSprite.color = new Color(1f, 1f, 1f, 1f);
	}
}
