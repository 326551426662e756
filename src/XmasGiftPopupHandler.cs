/*
 * Gift popup. On entry it re-enables the claim button, picks title and body text for whichever
 * date window is active, and resets the gift box. Pressing GetBtn grants 2 hints in the eve window
 * or 3 otherwise, stores a PlayerPrefs flag for that window, disables the button's collider, and
 * runs a coroutine. The coroutine plays the box animation, shows the colored paper after 2 s, and
 * closes the popup 3 s later.
 */
using UnityEngine;
using System.Collections;
using System;

public class XmasGiftPopupHandler : MonoBehaviour, IPopupWnd
{
	[SerializeField]
	private tk2dTextMesh titleLabel;
	[SerializeField]
	private tk2dTextMesh titleShadow;
	[SerializeField]
	private tk2dTextMesh contentLabel;
	[SerializeField]
	private XmasGift xmasGift;
	[SerializeField]
	private GameObject getBtn;
	[SerializeField]
	private GameObject coloredPaper;

	#region IHandlerBase implement
	public void DoDataExchange()
	{

	}
	#endregion

	#region IPopupWnd implement
	public void OnEnterPopup(object param) 
	{
		EnableBtn(true);
		RefreshUI();
		xmasGift.RefreshUI();
	}

	public void OnLeavePopup()
	{
		
	}

	public void OnEscape() 
	{
		Scene.ClosePopup("XmasGiftPopup");
	}
	#endregion

	private void RefreshUI() 
	{
		// Outside both windows no branch runs, so the labels keep their previous text and only the
		// colored paper is hidden.
		if(IsEve)
		{
			titleLabel.text = "Christmas eve gift!";
			titleShadow.text = titleLabel.text;
			contentLabel.text = "We wish your Merry Christmas! This is for you!";
		}
		else if(IsXmas)
		{
			titleLabel.text = "Christmas surprise!";
			titleShadow.text = titleLabel.text;
			contentLabel.text = "Merry Christmas and Happy New Year!";
		}
		coloredPaper.SetActive(false);
	}

	private bool IsEve {
		get {
			return DateTime.Now > new DateTime(2018, 12, 24, 18, 0, 0)
				&& DateTime.Now < new DateTime(2018, 12, 25, 0, 0, 0);
		}
	}

	private bool IsXmas {
		get {
			return DateTime.Now > new DateTime(2018, 12, 25, 12, 0, 0)
				&& DateTime.Now < new DateTime(2018, 12, 26, 0, 0, 0);
		}
	}

	private void EnableBtn(bool enable)
	{
		getBtn.GetComponent<BoxCollider>().enabled = enable;
	}

	#region UIEvent
	/// <summary>
	/// tk2dUIItem Click 이벤트
	/// </summary>
	void OnClick(tk2dUIItem item)
	{
		switch(item.gameObject.name)
		{
			case "GetBtn":
				// The amount and the flag key below both use IsEve, so a claim during the eve
				// window records the eve key with 2 hints.
				PriveLio.Wallet.Gain("hint", IsEve ? 2 : 3, "quest");
				PlayerPrefs.SetInt(IsEve ? "isGot2018XmasEveGift" : "isGot2018XmasGift", 1);
				PlayerPrefs.Save();
				// Started by name, so it could be stopped with StopCoroutine("CoShowGiftAnim").
				StartCoroutine("CoShowGiftAnim");
				// Disabling the collider blocks further clicks, so the grant cannot repeat while
				// the animation runs; OnEnterPopup re-enables it.
				EnableBtn(false);
				break;
		}
		return;
	}

	private IEnumerator CoShowGiftAnim()
	{
		xmasGift.ShowAnimation();
		yield return new WaitForSeconds(2);
		coloredPaper.SetActive(true);
		// About 5 s after the click the popup closes itself through OnEscape.
		yield return new WaitForSeconds(3);

		OnEscape();
	}

	#endregion
}
