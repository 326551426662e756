using PriveLio.Diagnostics;
using UnityEngine;

/// <summary>
/// The popup after a level clear: param object[]{ isGood, isPackClear, elapseTime }; closes with
/// "next", "replay" or "x".
/// </summary>
public class ClearPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
	[SerializeField] tk2dTextMesh title;
	[SerializeField] tk2dTextMesh timeLabel;
	[SerializeField] tk2dTextMesh nextLabel;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		Debugger.Assert(param != null);
		object[] args = (object[])param;
		bool isGood = (bool)args[0];
		bool isPackClear = (bool)args[1];
		float elapseTime = (float)args[2];

		title.text = isGood ? "Perfect!" : "Clear!";
		timeLabel.text = string.Format("Time: {0}:{1:00}", (int)elapseTime / 60, (int)elapseTime % 60);
		// The last level of a pack leads on to the package screen.
		nextLabel.text = isPackClear ? "Packs" : "Next";
	}

	public void OnLeavePopup()
	{
	}

	void OnEscape()
	{
		OnClickX();
	}

	void OnClickNext()
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup("ClearPopup", "next");
	}

	void OnClickReplay()
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup("ClearPopup", "replay");
	}

	void OnClickX()
	{
		BMSoundHelper.Play("button_back");
		Scene.ClosePopup("ClearPopup", "x");
	}
}
