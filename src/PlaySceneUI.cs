/*
 * Updates the play scene's labels and buttons from the static state in PlaySceneHandler and from
 * the Logic component. Refresh handles level and pack changes: it sets the level and size labels,
 * enables the previous and next buttons, then calls RefreshOnMove. RefreshOnMove updates the move
 * count, pipe percentage, undo button and hint counter, and can be called alone after each move.
 * AdjustUIForIPadPro rescales and repositions the anchors, banners, board and glows from the
 * screen's aspect ratio and the level width.
 */
using UnityEngine;
using PriveLio;

using Pvm;
using Data;
using DataBuilder;
using JsonHelper;

using System;

public class PlaySceneUI : MonoBehaviour
{
	[SerializeField]
	private tk2dTextMesh levelLabel;

	[SerializeField]
	private tk2dTextMesh sizeLabel;

	[SerializeField]
	private tk2dTextMesh bestLabel;

	[SerializeField]
	private tk2dTextMesh moveLabel;

	[SerializeField]
	private tk2dTextMesh pipeLabel;
	
	[SerializeField]
	private tk2dSprite prev_sprite_bg;

	[SerializeField]
	private tk2dSprite prev_sprite_icon;

	[SerializeField]
	private tk2dSprite next_sprite_bg;

	[SerializeField]
	private tk2dSprite next_sprite_icon;

	[SerializeField]
	private tk2dSprite undo_sprite_bg;

	[SerializeField]
	private tk2dSprite undo_sprite_icon;

	[SerializeField]
	private GameObject prevBtn;

	[SerializeField]
	private GameObject nextBtn;

	[SerializeField]
	private GameObject undoBtn;

	[SerializeField]
	private GameObject hintPlus;

	[SerializeField]
	private tk2dTextMesh hintCount;

	[SerializeField]
	private PlaySceneHandler playScene;

	[SerializeField]
	private Logic logic;

	[SerializeField]
	private Transform anchorUL;

	[SerializeField]
	private Transform anchorUR;

	[SerializeField]
	private Transform boardInfos;

	[SerializeField]
	private Transform LLBannerAnchor;

	[SerializeField]
	private Transform LRBannerAnchor;

	[SerializeField]
	private Transform LCBannerAnchor;

	[SerializeField]
	private Transform board;

	[SerializeField]
	private Transform outglowUp;

	[SerializeField]
	private Transform outglowDown;

	public void Refresh() // level이나 pack 바꿨을때
	{
		Data.Package currentPack = PlaySceneHandler.CurrentPack;
		Data.Level currentLevel = PlaySceneHandler.CurrentLevel;
		int curLevelIdx = PlaySceneHandler.levelIdx;
		string lastScene = PlaySceneHandler.lastSceneName;
		// Level numbers are shown one-based: index 4 in a daily pack of 10 reads LEVEL 5/10, and
		// other modes omit the total.
		if (PlaySceneHandler.status == PLAYSCENE_STATUS.DAILY) levelLabel.text = "LEVEL " + (curLevelIdx + 1) + "/" + DailyPuzzle.Pack.levels.Length;
		else levelLabel.text = "LEVEL " + (curLevelIdx + 1);

		bestLabel.text = "Best: " + currentLevel.record.bestMoveCount;

		// Contains is case-sensitive, so only pack names containing lowercase art show ART. Both
		// size branches build the same width x height text.
		if (currentPack.name.Contains("art"))
		{
			sizeLabel.text = "ART";
		}
		else
		{
			if (PlaySceneHandler.status == PLAYSCENE_STATUS.DAILY) sizeLabel.text = currentLevel.width + "x" + currentLevel.height;
			else sizeLabel.text = currentLevel.width + "x" + currentLevel.height;
		}

		// The label moves right as the level number gains digits. An index below 9 uses x 5.2, an
		// index below 99 uses 5.5, and anything higher uses 5.8. The 0.5 daily offset only applies
		// to the first case.
		var posX = PlaySceneHandler.status == PLAYSCENE_STATUS.DAILY ? 0.5f : 0;
		sizeLabel.transform.localPosition = (curLevelIdx < 9 ? new Vector3(5.2f + posX, -1.01f, 0) :
											(curLevelIdx < 99 ? new Vector3(5.5f, -1.01f, 0f) :
											new Vector3(5.8f, -1.01f, 0f)));

		// The first level has no previous level, so its button is grayed and its collider turned
		// off.
		prev_sprite_bg.spriteName = curLevelIdx == 0 ? "btn_small_gray" : "btn_small_white";
		BoxCollider prevCollider = prevBtn.GetComponent<BoxCollider>();
		prevCollider.enabled = curLevelIdx != 0;

		// In daily mode, next is allowed only if the current level is cleared for that date and is
		// not the last. Elsewhere, it must not be the last and must be at or before
		// LastClearedLevelIdx: a last cleared index of 3 allows next from index 3 but not from 4.
		// Coming from EditorScene, next stays off.
		bool active = false;
		if (PlaySceneHandler.status == PLAYSCENE_STATUS.DAILY) active = DailyPuzzleLevelManager.GetIsCleared(DailyPuzzle.TheDate, curLevelIdx + 1) && curLevelIdx < DailyPuzzle.Pack.levels.Length - 1;
		else if (!lastScene.Equals("EditorScene")) active = curLevelIdx == currentPack.levels.Length - 1 ? false : curLevelIdx <= currentPack.LastClearedLevelIdx;

		next_sprite_bg.spriteName = active ? "btn_small_white" : "btn_small_gray";
		BoxCollider nextCollider = nextBtn.GetComponent<BoxCollider>();
		nextCollider.enabled = active;

		RefreshOnMove();
	}

	public void RefreshOnMove()
	{
		Data.Level currentLevel = PlaySceneHandler.CurrentLevel;
		int percent = playScene.CurrentPercent;

		// The label shows moves against MinMoveCount, but the color switches to the first one once
		// moveCount exceeds the number of flows.
		moveLabel.text = "Move: " + Logic.moveCount + "/" + currentLevel.MinMoveCount;
		moveLabel.color = (Logic.moveCount > currentLevel.flows.Length ? new Color32(255, 154, 26, 255) : new Color32(185, 203, 209, 255));
		pipeLabel.text = "Pipe: " + percent + "%";

		// The undo sprite, icon and collider all follow logic.canUndo, so a gray button also
		// ignores taps.
		undo_sprite_bg.spriteName = logic.canUndo ? "btn_small_white" : "btn_small_gray";
		undo_sprite_icon.spriteName = logic.canUndo ? "icon_undo" : "icn_undo_off";
		BoxCollider undoBtnCollider = undoBtn.GetComponent<BoxCollider>();
		undoBtnCollider.enabled = logic.canUndo;

		// With no hints, the plus badge shows instead of the count, and the count text is still
		// written either way.
		bool hintActive = Wallet.GetItemCount("hint") > 0;
		hintPlus.SetActive(!hintActive);
		hintCount.gameObject.SetActive(hintActive);
		hintCount.text = Wallet.GetItemCount("hint").ToString();
	}

	public void AdjustUIForIPadPro()
	{
		// A height-to-width ratio below 1.34 picks the compact layout. For example, 1024x768 gives
		// 1.33 and uses it, while 1920x1080 gives 1.78 and does not.
		bool ipadpro = (float)Screen.height / Screen.width < 1.34f;
		anchorUL.localScale = Vector3.one * (ipadpro ? 0.7f : 1f);
		anchorUR.localScale = Vector3.one * (ipadpro ? 0.7f : 1f);

		boardInfos.localPosition = ipadpro ? new Vector3(0, 5.28f, 0) : new Vector3(0, 5.55f, 0);
		boardInfos.localScale = Vector3.one * (ipadpro ? 0.5f : 0.9f);

		board.localPosition = ipadpro ? new Vector3(0, 0.77f, 0) : Vector3.zero;

		// The banner anchors keep their y position and are set to z 7 on both layouts.
		LLBannerAnchor.localPosition = new Vector3(ipadpro ? 5f : 6.95f, LLBannerAnchor.localPosition.y, 7);
		LRBannerAnchor.localPosition = new Vector3(ipadpro ? -0.36f : 0f, LRBannerAnchor.localPosition.y, 7);

		LLBannerAnchor.localScale = new Vector3(ipadpro ? 0.95f : 1.43f, ipadpro ? 0.95f : 1.43f, 1);
		LRBannerAnchor.localScale = new Vector3(ipadpro ? 0.95f : 1.43f, ipadpro ? 0.95f : 1.43f, 1);
		LCBannerAnchor.localScale = new Vector3(ipadpro ? 0.72f : 1.11f, ipadpro ? 0.72f : 1.11f, 1);

		// A level wider than 8 cells also shrinks both out glows to 0.7 height, even on the
		// regular layout.
		bool isSquare = PlaySceneHandler.CurrentLevel.width > 8;
		outglowUp.localScale = new Vector3(1, ipadpro || isSquare ? 0.7f : 1, 1);
		outglowDown.localScale = new Vector3(1, ipadpro || isSquare ? 0.7f : 1, 1);
	}
}
