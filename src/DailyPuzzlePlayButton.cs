using System;
using UnityEngine;

/// <summary>
/// The daily screen's play button: playable, cleared (still replayable) or not yet (a later day).
/// </summary>
public class DailyPuzzlePlayButton : MonoBehaviour
{
	[SerializeField]
	tk2dTextMesh label;

	bool IsNotYet { get { return DailyPuzzle.TheDate > DateTime.Now.Date; } }

	public void Refresh()
	{
		label.text = IsNotYet ? "NOT YET" : DailyPuzzle.IsDayClear(DailyPuzzle.TheDate) ? "CLEARED" : "PLAY";
	}

	/// <summary>
	/// Plays the chosen day's first level. packIdx only has to be a real pack other than the
	/// tutorial (0); PlaySceneHandler reads the levels from DailyPuzzle.Pack.
	/// </summary>
	void OnClick(tk2dUIItem item)
	{
		if (IsNotYet)
			return;
		BMSoundHelper.Play("button_click", false, 1f);
		Scene.ChangeTo("PlayScene", 1, 0, "DailyPuzzleScene");
	}
}
