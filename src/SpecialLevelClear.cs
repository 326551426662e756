/*
 * Runs a gift reveal panel with a breathing effect while it is enabled. The player either takes a
 * hint directly or first watches a rewarded video for an extra hint. Both buttons lead to CoPop,
 * which plays the Show animation and, after delay seconds, invokes callback. OnDisable calls
 * Reset, so each time the panel is enabled it starts with the gift closed and the button colliders
 * re-enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using PriveLio;

public class SpecialLevelClear : MonoBehaviour {

	[SerializeField]
	private Breath breath;

	/// <summary>
	/// Seconds CoPop waits after triggering the animation before it invokes callback.
	/// </summary>
	[SerializeField]
	private float delay = 2f;

	[SerializeField]
	private GameObject closed;

	[SerializeField]
	private GameObject opened;

	[SerializeField]
	private GameObject dust;

	[SerializeField]
	private Animator anim;

	[SerializeField]
	private GameObject gift;

	[SerializeField]
	private GameObject rewardBtn;

	[SerializeField]
	private GameObject getHintBtn;

	[SerializeField]
	private GameObject hintCount;

	public System.Action callback;
	
	private void OnEnable()
	{
		anim.gameObject.SetActive(true);
		breath.Show();
		hintCount.SetActive(false);
	}

	private void OnDisable()
	{
		Reset();
		breath.Stop();
	}

	public void Reset()
	{
		getHintBtn.SetActive(false);
		getHintBtn.GetComponent<BoxCollider>().enabled = true;
		closed.SetActive(true);
		opened.SetActive(false);
		anim.gameObject.SetActive(false);
		closed.transform.localScale = Vector3.one;
		dust.SetActive(false);
		rewardBtn.GetComponent<BoxCollider>().enabled = true;
	}

	public void ShowRewardBtn(bool isShow)
	{
		// The video offer needs an available video, a passing Daily5 check and isShow. Otherwise
		// only the get hint button shows, placed higher at -6.42.
		bool active = RewardManager.IsVideoAvailable() && RewardManager.Check("Daily5");
		if (active && isShow)
		{
			getHintBtn.transform.SetLocalPositionY(-20);
			getHintBtn.SetActive(true);
			rewardBtn.transform.SetLocalScaleXY(0, 0);
			rewardBtn.SetActive(true);
			rewardBtn.transform.SetLocalPositionY(-7.19f);
			// The object is activated before StartCoroutine because Unity cannot start a coroutine
			// on an inactive object.
			gameObject.SetActive(true);
			StartCoroutine(CoStartRewardBtn());
		}
		else
		{
			rewardBtn.SetActive(false);
			getHintBtn.SetActive(true);
			getHintBtn.transform.SetLocalPositionY(-6.42f);
		}
	}

	IEnumerator CoStartRewardBtn()
	{
		Sequence seq = new Sequence();
		// The reward button grows from scale 0 to 1.8 over 0.65 s, then from 0.85 s settles to 1.5
		// by 1.15 s. At 1.5 s the get hint button slides up from -20 to -9.73.
		TweenParms exhale = new TweenParms().Prop("localScale", new Vector3(1.8f, 1.8f, 1.8f)).Ease(EaseType.EaseOutSine);
		TweenParms inhale = new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1.5f)).Ease(EaseType.EaseOutSine);
		seq.Insert(0f, HOTween.To(rewardBtn.transform, 0.65f, exhale));
		seq.Insert(0.35f + 0.5f, HOTween.To(rewardBtn.transform, 0.30f, inhale));
		seq.Play();
		yield return new WaitForSeconds(1.5f);
		HOTween.To(getHintBtn.transform, 0.65f, "localPosition", new Vector3(0, -9.73f, -1));
	}

	public void OnClickGetHintBtn()
	{
		// Both colliders are turned off first, so a second tap on either button cannot start
		// another CoPop.
		getHintBtn.GetComponent<BoxCollider>().enabled = false;
		rewardBtn.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(CoPop());
	}

	public void OnClickRewardBtn()
	{
		// The hint is granted and the Daily5 count raised only when the video completes. The rest
		// reuses the get hint path and then reveals the counter.
		RewardManager.ShowVideoAd(Scene.CurrentScene().name, () => {

			PriveLio.Wallet.Gain("hint", 1, "ads");
			RewardManager.AddLimitCount("Daily5");

			rewardBtn.GetComponent<BoxCollider>().enabled = false;
			OnClickGetHintBtn();
			hintCount.SetActive(true);
		});
	
	}

	IEnumerator CoPop()
	{
		breath.Stop();
		gift.transform.localScale = Vector3.one;
		anim.SetTrigger("Show");
		yield return new WaitForSeconds(delay);

		// If callback is not set, this step is skipped.
		if (callback != null) callback();
	}
}
