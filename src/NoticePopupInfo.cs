using System.Collections.Generic;

/// <summary>
/// A message NoticePopup shows by key: its texts and whether it has one button (OK) or two (yes/no).
/// </summary>
public class NoticePopupInfo
{
	public string key, titleLabel, contentLabel, OkButtonLabel, YesButtonLabel, NoButtonLabel;
	public NOTICE_POPUP_BUTTONCOUNT buttonCount;

	/// <summary>
	/// The notices the game opens. In RateUs and Feedback the "no" button does the action (PlaySceneHandler),
	/// and HavingFun's "no" leads to RateUs, so the labels follow that.
	/// </summary>
	public static List<NoticePopupInfo> Registered()
	{
		return new List<NoticePopupInfo> {
			One("PackLock", "Locked", "Clear more levels to open this pack."),
			One("DailyPuzzleLock", "Daily Puzzle", "Clear 30 levels<br>to open the daily puzzle!"),
			Two("Escape", "Quit", "Do you want to quit the game?", "Quit", "Cancel"),
			Two("HavingFun", "Having fun?", "Are you enjoying the game?", "Not really", "Yes!"),
			Two("RateUs", "Rate us", "Would you rate the game on the store?", "Later", "Rate"),
			Two("Feedback", "Feedback", "Would you tell us how we can do better?", "Later", "Send"),
		};
	}

	static NoticePopupInfo One(string key, string title, string content)
	{
		return new NoticePopupInfo { key = key, titleLabel = title, contentLabel = content, OkButtonLabel = "OK", buttonCount = NOTICE_POPUP_BUTTONCOUNT.ONE_BUTTON };
	}

	static NoticePopupInfo Two(string key, string title, string content, string yes, string no)
	{
		return new NoticePopupInfo { key = key, titleLabel = title, contentLabel = content, YesButtonLabel = yes, NoButtonLabel = no, buttonCount = NOTICE_POPUP_BUTTONCOUNT.TWO_BOTTON };
	}
}
