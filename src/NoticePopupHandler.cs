/*
 * Fills a generic notice popup from the registered entry chosen by the key passed in, and closes
 * it with a result string naming the button pressed. OnEnterPopup sets the title, shadow text,
 * body and optional button labels, and shows either the single OK button or the Yes/No pair.
 * OnClick and OnEscape close with "x", "ok", "yes" or "no".
 */
using System;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Diagnostics;
using UnityEngine;


public class NoticePopupHandler : MonoBehaviour, IPopupWnd
{
	/// <summary>
	/// Registered entries are loaded once, when the class is first used, and shared by every
	/// instance.
	/// </summary>
	public static List<NoticePopupInfo> NoticePopupInfoList = NoticePopupInfo.Registered();

	[SerializeField] tk2dTextMesh title, shadow, contents;
	[SerializeField] tk2dTextMesh OKLabel, YesLabel, NoLabel;
	[SerializeField] GameObject OKBtn;
	[SerializeField] GameObject[] YesNoBtns;

	public void DoDataExchange() { }

	void Awake()
	{
	}

	public void OnEnterPopup(object param)
	{
  		Debugger.Assert(param != null, "param cannot be null!");

		// Takes the first entry whose key equals param as a string; the asserts guard against a
		// missing param or key.
		var info = NoticePopupInfoList.First(n => n.key.Equals(param as string));
		Debugger.Assert(info != null, "Key is not registered!");

		var isYesNoPopup = info.buttonCount == NOTICE_POPUP_BUTTONCOUNT.TWO_BOTTON;

		title.text = info.titleLabel;
		shadow.text = title.text;
		// The literal <br> marker in stored text becomes a line break.
		contents.text = info.contentLabel.Replace("<br>", "\n");
		// An empty label leaves the text the label already has.
		if (!string.IsNullOrEmpty(info.OkButtonLabel)) OKLabel.text = info.OkButtonLabel;
		if(!string.IsNullOrEmpty(info.YesButtonLabel)) YesLabel.text = info.YesButtonLabel;
		if (!string.IsNullOrEmpty(info.NoButtonLabel)) NoLabel.text = info.NoButtonLabel;

		// Either the OK button or both Yes/No buttons show, never both; YesNoBtns needs at least
		// two entries.
		OKBtn.SetActive(!isYesNoPopup);
		YesNoBtns[0].SetActive(isYesNoPopup);
		YesNoBtns[1].SetActive(isYesNoPopup);

		// Length is measured after each <br> becomes one newline: 51 characters or more shrink the
		// body to 0.6, and 50 or fewer keep 0.65.
		contents.scale = Vector3.one * (contents.text.Length > 50 ? 0.6f : 0.65f);
	}

	public void OnLeavePopup() { }

	void OnEscape()
	{
		BMSoundHelper.Play("button_back", false, 1f);
		// Back closes with the same "x" result as the close button.
		Scene.ClosePopup("NoticePopup", "x");
	}

	void OnClick(tk2dUIItem item)
	{
		switch (item.gameObject.name)
		{
			case "btn_x":
				{
					BMSoundHelper.Play("button_click", false, 1f);
					Scene.ClosePopup("NoticePopup", "x");
				}
				break;
			case "OKBtn":
				{
					BMSoundHelper.Play("button_click", false, 1f);
					Scene.ClosePopup("NoticePopup", "ok");
				}
				break;
			case "YesBtn":
				{
					BMSoundHelper.Play("button_click", false, 1f);
					Scene.ClosePopup("NoticePopup", "yes");
				}
				break;
			case "NoBtn":
				{
					// No plays the back sound, as escape does; names not listed do nothing.
					BMSoundHelper.Play("button_back", false, 1f);
					Scene.ClosePopup("NoticePopup", "no");
				}
				break;
		}
	}
}
