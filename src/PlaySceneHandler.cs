/*
 * Runs the play scene: it reads a pack index, a level index and the previous scene name, picks a
 * play mode, builds the board and reacts to input and puzzle events until the level is cleared or
 * left. Logic's OnDidUp event drives CheckClear, which calls ClearLevel once every floor is
 * colored; ClearLevel saves progress, logs analytics and chains an art or band animation into the
 * gift or clear popup, whose result replays, advances or leaves the level. The static fields
 * status, packIdx, levelIdx and lastSceneName are read by the static CurrentPack and CurrentLevel
 * accessors, so OnEnterScene must set them before anything else runs. OnLeaveScene removes every
 * handler that OnEnterScene adds.
 */
using PriveLio;
using PriveLio.Localization;
using PriveLio.Store;
using PriveLio.Store.Discrete;
using PriveLio.Thirdparty.Helper;
using Data;
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SystemFramework;
using GameLogic;

public class PlaySceneHandler : MonoBehaviour, IGameScene, IHandlerBase
{
	////////////////////////////////////////////////////////////////////////////////
	#region Data.
	[SerializeField] float clearWaitTime = 0.5f;
	[SerializeField] tk2dCamera cam;
	[SerializeField] GameObject curtain;

	/// <summary>
	/// Assigned in Awake only while still null, so the first handler to wake keeps the reference.
	/// </summary>
	public static PlaySceneHandler Instance;
	[SerializeField] public Transform boardTfm;
	[SerializeField] public PlaySceneUI playSceneUI;
	[SerializeField] Transform tileRootTfm;
	[SerializeField] Circle circle;
	[SerializeField] Highlighting highlighting;
	[SerializeField] Band band;
	[SerializeField] Tutorial tutorial;
	[SerializeField] ArtClear artClear;
	[SerializeField] tk2dSprite reward_bg;
	[SerializeField] GameObject rewardBtn;
	[SerializeField] GameObject rewardBtnHintIcon;
	[SerializeField] tk2dTextMesh bestLabel;
	[SerializeField] public SpecialLevelClear specialLevelClear;
	[SerializeField] GameObject BG;
	[SerializeField] StopWatch rewardTimer;
	[SerializeField] ScaleUpDown hintBtnZoomCatcher;
	[SerializeField] ScaleUpDown rewardBtnZoomCatcher;

	[SerializeField] SceneDeco xmasDeco;

	/// <summary>
	/// Static so the static CurrentPack and CurrentLevel accessors can read it; OnEnterScene sets
	/// it, and a purchase from the trial lock popup switches it to DEFAULT.
	/// </summary>
	public static PLAYSCENE_STATUS status;
	public Board board;
	public Logic logic;
	public static string lastSceneName;

	/// <summary>
	/// Pack 0 is handled as the tutorial pack; levelIdx is zero-based, and analytics names and keys
	/// add 1 where a level number is shown.
	/// </summary>
	public static int packIdx, levelIdx;
	public int usedResetCountInLevel;
	public float elapseTime;

	/// <summary>
	/// Set by SaveLastLevel and read, then reset, when the tutorial finishes or is left with Back,
	/// so the player returns to the level they were on.
	/// </summary>
	static Vector2 lastLevel;
	static string pluperfectSceneName;
	static bool isLastLevelSaved = false;

	/// <summary>
	/// Static gate checked by OnClick and OnEscape; ClearLevel closes it while the clear sequence
	/// runs and the clear popup callback reopens it.
	/// </summary>
	static bool enableBtn = true;

	/// <summary>
	/// Set by StartLevel; ShowClearPopup and EmphasizeHintBtn measure play time from it.
	/// </summary>
	float startTime;
	/// <summary>
	/// Keep the hint and reward emphasis to at most one showing each per level; StartLevel resets
	/// both.
	/// </summary>
	bool isEmphasizedHint, isEmphasizedReward;
	#endregion
	////////////////////////////////////////////////////////////////////////////////
	#region UI Functions.
	public int CurrentPercent
	{
		get
		{
			// Percentage of occupied tiles, truncated toward zero: 7 occupied out of 20 gives 35.
			int filled = Board.tileList.Where(t => t.IsOccupied).Count;
			int total = Board.tileList.Count;
			return (int)((float)filled / total * 100f);
		}
	}

	public static Data.Package CurrentPack
	{
		get
		{
			// Requires lastSceneName to be set already. Editor play uses pack 0, and the daily
			// pack is used only in DAILY status when the scene was not entered from MainScene.
			if (lastSceneName.Equals("EditorScene")) // 에디터에서 온 경우
				return DataContainer<Data.Root>.Data.packs[0];
			else if (status == PLAYSCENE_STATUS.DAILY && !lastSceneName.Equals("MainScene")) // 데일리인 경우
				return DailyPuzzle.Pack;
			else
				return DataContainer<Data.Root>.Data.packs[packIdx];
		}
	}

	public static Data.Level CurrentLevel
	{
		get
		{
			// Same branch order as CurrentPack, except that editor play takes the level being
			// edited from EditorSceneHandler.
			if (lastSceneName.Equals("EditorScene")) // 에디터에서 온 경우
				return EditorSceneHandler.Instance.CurrentLevel;
			else if (status == PLAYSCENE_STATUS.DAILY && !lastSceneName.Equals("MainScene")) // 데일리인 경우
				return DailyPuzzle.Pack.levels[levelIdx];
			else
				return DataContainer<Data.Root>.Data.packs[packIdx].levels[levelIdx];
		}
	}
    
	public static void SaveLastLevel()
	{
		// Snapshot taken so the tutorial can return the player to this level and to the scene they
		// came from.
		lastLevel = new Vector2(packIdx, levelIdx);
		pluperfectSceneName = lastSceneName;
		isLastLevelSaved = true;
	}

	Vector3 TileRootScale
	{
		get
		{
			int levelWidth = CurrentLevel.width, levelHeight = CurrentLevel.height;
			// Fits the larger board side into 5 units, shrunk by 0.9 for art levels or boards that
			// are not fully filled, except in the tutorial. A plain full 8x10 level gives 5/10 =
			// 0.5; as an art level it gives 0.45.
			float scale = 5f / (levelWidth >= levelHeight ? levelWidth : levelHeight) * ((CurrentLevel.isArtLevel == true || Board.IsFullFilled == false) && status != PLAYSCENE_STATUS.TUTORIAL ? 0.9f : 1f);
            
			return new Vector3(scale, scale, 1f);
		}
	}

	public static void EnableBtn(bool _enableBtn)
	{
		// Opens or closes the static gate that OnClick and OnEscape check.
		enableBtn = _enableBtn;
	}
	#endregion
	////////////////////////////////////////////////////////////////////////////////
	#region Monobehaviour Funcitons.
	void Awake ()
	{
		if(Instance == null)
			Instance = GetComponent<PlaySceneHandler>();

		// Overwrites the serialized reference with the SceneDeco on this same object;
		// InvalidateTheme uses it.
		xmasDeco = GetComponent<SceneDeco>();
	}
    #endregion
	////////////////////////////////////////////////////////////////////////////////
	#region Member Functions.
	public void OnEnterScene (object param)
	{
		PriveLio.Diagnostics.Debugger.Assert (param != null);

		// The parameter must be an object array of int pack index, int level index and previous
		// scene name; other shapes make these casts throw.
		object[] paramArray = (object[])param;
		packIdx = (int)paramArray[0];
		levelIdx = (int)paramArray[1];
		lastSceneName = (string)paramArray[2];

		// 튜토리얼 창 제거
		tutorial.End();
		tutorial.gameObject.SetActive(false);

		// Branch order decides the mode: editor play wins even for pack 0, pack 0 is a tutorial
		// before the daily check, and trial applies only to packs that are not open but are on
		// sale.
		if(lastSceneName.Equals("EditorScene")) {// 에디터에서 온 경우
			status = PLAYSCENE_STATUS.EDITOR;
		}
		else if(packIdx==0) {//튜토리얼 팩이라면 튜토리얼로
			status = PLAYSCENE_STATUS.TUTORIAL;
			tutorial.gameObject.SetActive(true);
			tutorial.Begin(0);
		}
		else if(lastSceneName.Equals("DailyPuzzleScene")) { // 데일리 퍼즐이라면 데일리로
			status = PLAYSCENE_STATUS.DAILY;
		}
		else if(CurrentPack.record.isOpen== false && CurrentPack.onSale) {
			status = PLAYSCENE_STATUS.TRIAL;
		}
		else {
			status = PLAYSCENE_STATUS.DEFAULT;
		}

		// Records that the pack has been played, writing only the first time.
		if(PlayerPrefs.GetInt(CurrentPack.name + "_played", 0) == 0)
		{
			PlayerPrefs.SetInt(CurrentPack.name + "_played", 1);
			PlayerPrefs.Save();
		}

		// 이벤트 핸들러 등록.
		logic.OnDidUp += CheckClear;
		logic.OnDidUp += playSceneUI.Refresh;
        logic.OnAllHoleConnectedButNotCleared += AllHoleConnectedButNotCleared;

		InputManagerWithStylusPen.onMouseDown += ZoomInCircle;
		InputManagerWithStylusPen.onMouseDrag += RefreshUIWithEvent;
		InputManagerWithStylusPen.onMouseDrag += ThickCircle;
		InputManagerWithStylusPen.onMouseDown += HighlightTile;
		InputManagerWithStylusPen.onMouseUp += ZoomOutCircle;
		InputManagerWithStylusPen.onMousePress += FollowCircle;
		InputManagerWithStylusPen.onMouseUp += EmphasizeHintBtn;

		// 레벨 칸수에 맞춰 보드의 위치를 조정.
		board.Stretch(cam, boardTfm);
		circle.ResetProperty();

		StartLevel();
		RefreshRewardBtn();

		// 태블릿인 경우, 버튼들을 잡고 당겨서 터치가 쉽도록 조정.
		playSceneUI.AdjustUIForIPadPro();

		InvalidateTheme();
	}

	private void AllHoleConnectedButNotCleared()
	{
		Band.queText = "Fill up the blank!";
	}

	public void OnLeaveScene ()
	{
		// Stops the logic before unhooking its events, so no clear check runs during the scene
		// change.
		logic.EndLogic();
		logic.OnDidUp -= CheckClear;
		logic.OnDidUp -= playSceneUI.Refresh;
		logic.OnAllHoleConnectedButNotCleared -= AllHoleConnectedButNotCleared;

		InputManagerWithStylusPen.onMouseDown -= ZoomInCircle;
		InputManagerWithStylusPen.onMouseDrag -= RefreshUIWithEvent;
		InputManagerWithStylusPen.onMouseDrag -= ThickCircle;
		InputManagerWithStylusPen.onMouseDown -= HighlightTile;
		InputManagerWithStylusPen.onMouseUp -= ZoomOutCircle;
		InputManagerWithStylusPen.onMousePress -= FollowCircle;
		InputManagerWithStylusPen.onMouseUp -= EmphasizeHintBtn;
	}

	/// <summary>
	/// 현재 레벨에 맞춰 보드를 생성하고 레벨을 시작함.
	/// </summary>
	public void StartLevel ()
	{
		// 해당 레벨에 맞는 tileRoot의 스케일을 설정함.
		tileRootTfm.localScale = TileRootScale;

		// 해당 레벨에 맞는 타일들을 설정.
		board.Load (tileRootTfm, CurrentLevel);

		// 해당 레벨에 있는 구멍들에 대응하는 파이프라인을 생성.
		logic.Initialize ();
		// Logic must be initialized for the freshly loaded board before it starts; editor play
		// stops right after this.
		logic.StartLogic ();

		// 에디터에서 온 경우, 이하 모든 과정 생략.
		if (lastSceneName.Equals ("EditorScene"))
			return;

		// UI 초기화.
		playSceneUI.Refresh ();
		// UI reset for a new level, including when ShowClearPopup's next result or the Prev and
		// Next buttons reuse this method without reloading the scene.
		circle.ZoomOut ();

		RefreshRewardBtn ();

		// Per-level counters restart here; usedResetCountInLevel drives the fifth-reset emphasis
		// in OnClick and is logged on clear.
		usedResetCountInLevel = 0;

		isEmphasizedHint = false;
		isEmphasizedReward = false;

		startTime = Time.time;

	    // An empty author is logged as "unknown".
	    string author = CurrentLevel.author;
	    if (author == string.Empty)
	        author = "unknown";

	    if (status != PLAYSCENE_STATUS.TUTORIAL)
	    {
            // Stage name for pack name Basic, level num 4 and no author:
            // "000_NORMAL/Basic/5@unknown".
            string stageEventName = string.Format("000_NORMAL/" + CurrentPack.GetPackName + "/" + (CurrentLevel.num + 1) + "@" + author);
            DWATTHelper.startStageEvent(stageEventName);
	    }
        else
	    {
	        string stageEventName = string.Format("000_NORMAL/" + CurrentPack.GetPackName + "/" + (CurrentLevel.num + 1) + "@" + author);
	        DWATTHelper.startStageEvent(stageEventName);
            // Tutorial levels open and close their stage event at once, so they are logged as
            // cleared at start.
            DWATTHelper.endStageEvent(clear:true);
	    }

		// ArtLevel
		if (CurrentLevel.isArtLevel || status == PLAYSCENE_STATUS.TUTORIAL || Board.IsFullFilled == false)
			BG.SetActive (false);
		else
		{
			BG.SetActive (true);
			// The background is activated with a fully transparent color.
			BG.GetComponent<tk2dSlicedSprite>().color = new Color(0f, 0f, 0f, 0f);
		}
	}

	/// <summary>
	/// 레벨의 클리어 연출과 레벨 파일을 PlayerPrefs에 저장.
	/// </summary>
	public void ClearLevel ()
	{
		// Buttons stay closed through the clear sequence until a popup callback or an early exit
		// reopens them.
		EnableBtn(false);

		circle.ZoomOut ();

		logic.EndLogic ();

		// Editor clears return to the editor, after the art animation when the level is an art
		// level, without saving progress.
		if (status == PLAYSCENE_STATUS.EDITOR) //레벨 에디터에서 클리어한 경우, 바로 레벨 에디터로 다시
		{
			EnableBtn(true);
			if(CurrentLevel.isArtLevel)
				artClear.Show(delegate { Scene.ChangeTo("EditorScene", null); });
			else
				Scene.ChangeTo ("EditorScene", null);
			return;
		}

		if(status == PLAYSCENE_STATUS.TUTORIAL) {  // 튜토리얼에서 온 경우

			DWATTHelper.logEvent("tutorial", "clear");

			// Started by name, so the coroutine can be stopped by that same string.
			StartCoroutine ("CoClearTutorial");

			EnableBtn(true);
			return;
		}

		// Daily clears are stored by date and one-based level number; pack clears go to save data
		// by indices.
		if(status == PLAYSCENE_STATUS.DAILY)
			DailyPuzzleLevelManager.SetIsCleared (DailyPuzzle.TheDate, levelIdx + 1);
		else
			SaveDataHandler.SaveCleared(packIdx, levelIdx);

		// Usage and quality are logged before the milestone checks and pack unlocking.
		DWATTHelper.logEvent("usedResetCount", CurrentPack.name + "_" + levelIdx, usedResetCountInLevel);
		DWATTHelper.endStageEvent(clear: true);
		ClearStageEvent(true);

		// First clear of pack 1's first level is reported once, guarded by a PlayerPrefs flag.
		if(packIdx==1 && levelIdx==0 &&  PlayerPrefs.GetInt("af_level0_clear", 0)==0) {
			PlayerPrefs.SetInt("af_level0_clear", 1);
			AppsFlyer.trackRichEvent ("af_level0_clear", new Dictionary<string, string>() {
				{"af_level0_clear", "1"}
			});
		}

		// Reported once, when the total cleared count is exactly 50.
		if(PackageManager.ClearedLevelCount==50 && PlayerPrefs.GetInt("af_level50_clear", 0)==0) {
			PlayerPrefs.SetInt("af_level50_clear", 1);
			AppsFlyer.trackRichEvent ("af_level50_clear", new Dictionary<string, string>() {
				{"af_level50_clear", "1"}
			});
		}

		// 다른 패키지에서 클리어해야하는 선행 조건을 충족한 경우, 해당 팩에 열림 처리.
		PackageManager.OpenUnlocked(); 


		// Every thirtieth level (levelIdx 29, 59, ...) shows the gift popup unless its flag for
		// this pack and level is already set.
		bool showSpecialLevelHint = (((levelIdx+1) % 30 == 0) && (PlayerPrefs.GetInt("gotSpecial_" + packIdx + "_" + levelIdx, 0) ==0));
		if(CurrentLevel.isArtLevel) { // 아트레벨을 클리어한 경우

			if(showSpecialLevelHint) {
				artClear.Show (ShowGiftPopup);
			} 
			else {
				artClear.Show (ShowClearPopup);
			}
		} else { // 일반 레벨을 클리어한 경우

			if(showSpecialLevelHint) {
				ShowBand (ShowGiftPopup);
			}
			else {
				ShowBand (ShowClearPopup);
			}
		}
	}

	void ShowGiftPopup () {
		// The gift panel grants one hint when closed, then continues to the clear popup; the flag
		// saved below keeps it from showing again for this level.
		specialLevelClear.ShowRewardBtn(true);
		specialLevelClear.callback = delegate { 
			Wallet.Gain("hint", 1, "clear");
			ShowClearPopup();
		};
		specialLevelClear.gameObject.SetActive(true);

		//Set Special Level Hint Popup is shown.
		PlayerPrefs.SetInt("gotSpecial_" + packIdx + "_" + levelIdx, 1);
		PlayerPrefs.Save();
	}

	//밴드를 올려보내고 연출이 끝난다음에 callback을 호출.
	void ShowBand (Action callback) {
		// Runs the band animation and the callback as a coroutine so the wait does not block the
		// frame.
		StartCoroutine (CoShowBand (callback));
	}

	
	IEnumerator CoShowBand (Action callback) { 
		band.Show ();

		yield return new WaitForSeconds (clearWaitTime);
		
		// A null callback only shows the band.
		if(callback != null)
			callback ();
	}

	void ClearStageEvent(bool clear)
	{
		// Logged quality: on failure, zero moves gives -99; otherwise -(99 - (moves+1)/min*99),
		// clamped to [-99, -1] and truncated. Min 10 with 4 moves gives -49; 15 moves gives -1. On
		// clear, moves/min above 1 is scaled by 25, clamped to [1, 99] and truncated, so 12 moves
		// at min 10 gives 30; ratios of 1 or less are logged unchanged.
		float quality = 0;
		int currLevelIndex = GetStackedLevelIdx();
		if (!clear)
		{
			if (Logic.moveCount == 0)
			{
				quality = -99f;
			}
			else
			{
				quality = -(99f - (Logic.moveCount + 1f) / CurrentLevel.MinMoveCount * 99f);
				quality = Mathf.Max(-99f, quality);
				quality = Mathf.Min(quality, -1);
				quality = (int)quality;
			}
			DWATTHelper.logEvent("LevelQuality", currLevelIndex, 0, quality, CurrentPack.name);
		}
		else
		{
			quality = (float)Logic.moveCount / CurrentLevel.MinMoveCount;
			if (quality > 1)
			{
				quality *= 25f;
				quality = Mathf.Max(1, quality);
				quality = Mathf.Min(quality, 99f);
				quality = (int)quality;
			}
			DWATTHelper.logEvent("LevelQuality", currLevelIndex, 1, quality, CurrentPack.name);
		}
	}

	int GetStackedLevelIdx()
	{
		// Level number counted across packs 1 to packIdx-1 plus this level's one-based number:
		// with 30 levels in each of packs 1 and 2, pack 3 and levelIdx 4 give 65. Tutorial levels
		// are negative, so levelIdx 1 gives -2.
		int ret = 0;
		if (packIdx > 0)
		{
			int count = 0;
			for (int i = 1; i < packIdx; i++)
			{
				count += DataContainer<Data.Root>.Data.packs[i].levels.Length;
			}
			ret = count + levelIdx + 1;
		}
		else
		{
			ret = -(levelIdx + 1);
		}
		return ret;
	}

	/// <summary>
	/// 레벨 클리어 시 보여줄 팝업을 조작.
	/// </summary>
	void ShowClearPopup ()
	{
		// Good means no more moves than the level minimum; best means no recorded best yet (0) or
		// fewer moves than it. Only the label is updated here.
		bool isGood = CurrentLevel.MinMoveCount >= Logic.moveCount;
		bool isBest = CurrentLevel.record.bestMoveCount == 0 || CurrentLevel.record.bestMoveCount > Logic.moveCount;

		if(isBest)
			bestLabel.text = "Best: " + Logic.moveCount.ToString();

		// Clearing the last level of the pack sends Next to the package screen instead of the next
		// level. A daily level is never a pack clear.
		bool isPackClear = status != PLAYSCENE_STATUS.DAILY && levelIdx == DataContainer<Data.Root>.Data.packs[packIdx].levels.Length-1;

        // 게임 플레이타임 체크 (시작~클리어)
        elapseTime = Time.time - startTime;
        // The clear popup reads these values in this order: good flag, pack clear flag, play
        // seconds.
        object arg = new object[] { 
			isGood,
			isPackClear,
			elapseTime
		};

		BMSoundHelper.Play("popup", autoRelease:false);
		// Queued so it waits behind other popups; the callback resets the clear visuals and hint
		// state before acting on the result.
		Scene.QueuePopup ("ClearPopup", arg, delegate (object result) {

			artClear.Reset();
			specialLevelClear.Reset();
			specialLevelClear.gameObject.SetActive(false);

			logic.ResetHint();

			tileRootTfm.localScale = TileRootScale;
			EnableBtn(true);

			switch(result as string) {
			case "x":
				if(!CurrentLevel.isArtLevel) { // 일반 레벨의 경우 레벨씬으로 이동.
					if(status == PLAYSCENE_STATUS.DAILY)
						Scene.ChangeTo ("DailyPuzzleScene", "PlayScene");
					else
						Scene.ChangeTo ("LevelScene", new object[]{DataContainer<Data.Root>.Data.packs[packIdx], "PlayScene"});
				}
			    // A new stage event starts only if none is open; otherwise the overlap is logged.
			    if (string.IsNullOrEmpty(DWATTHelper.StageName))
			    {
                    DWATTHelper.startStageEvent(CurrentPack.name + "_" + levelIdx);
                }
			    else
			    {
                    DWATTHelper.logEvent("overlappedStartStageEvent", "pressX");
			    }
				DWATTHelper.logEvent(CurrentPack.name + "_" + levelIdx+"_pressX");
				break;

			// Replays on the same board without reloading, restoring the best label to the stored
			// record.
			case "replay": // 방금 클리어한 레벨 리플레이
				board.Initialize();
				logic.ResetPipeLines();
				logic.StartLogic();

				bestLabel.text = "Best: " + CurrentLevel.record.bestMoveCount;
				playSceneUI.Refresh();

                if (string.IsNullOrEmpty(DWATTHelper.StageName))
                {
                    DWATTHelper.startStageEvent(CurrentPack.name + "_" + levelIdx);
                }
			    else
			    {
			        DWATTHelper.logEvent("overlappedStartStageEvent", "replay");
			    }

				DWATTHelper.logEvent(CurrentPack.name + "_" + levelIdx + "_replay");

				usedResetCountInLevel = 0;
				break;

			case "next": // 다음 레벨로 이동
				// The last daily level returns to the daily scene and a pack clear goes to the
				// package screen; otherwise the next level loads in place.
				if(status == PLAYSCENE_STATUS.DAILY && levelIdx == DailyPuzzle.Pack.levels.Length - 1)
					Scene.ChangeTo("DailyPuzzleScene", "PlayScene");
				else {
					if(isPackClear) // 만약 패키지가 클리어되었을 경우, 다음 레벨이 아니라 패키지로 이동
						Scene.ChangeTo ("PackageScene", CurrentPack);
					else {
						levelIdx ++;
						StartLevel ();
					}
				}
				break;

			default:
				EnableBtn(true);
				break;
			}
		});

		// On every thirtieth level, the feedback chain is offered only once ever.
		if(((levelIdx+1) % 30 == 0) && AccessOpt.OnlyOnce("receiveFirstSpecialLevelHint"))
			ShowHavingFunPopup();
	}

	void ShowArtClear ()
	{
		// Plays the art clear animation and then runs ClearLevel.
		artClear.Show (ClearLevel);
	}

	/// <summary>
	/// 튜토리얼 클리어 처리.
	/// </summary>
	IEnumerator CoClearTutorial ()
	{
		band.Show ();

		yield return new WaitForSeconds (1.5f);

		// After the first tutorial level, the second level and tutorial step 1 follow; later, the
		// player returns to a saved level if one exists, otherwise to pack 1's package screen.
		if (tutorial.index == 0)
		{
			levelIdx = 1;
			StartLevel ();

			tutorial.Begin (1);
		}
		else if (isLastLevelSaved == true)
		{
			// 튜토리얼에서 진입하기 바로 직전에 있던 레벨로 돌아감.
			Scene.ChangeTo ("PlayScene", new object[] { (int)lastLevel.x, (int)lastLevel.y, pluperfectSceneName });

			lastLevel = Vector2.zero;
			pluperfectSceneName = string.Empty;
			isLastLevelSaved = false;
		}
		else
			Scene.ChangeTo ("PackageScene", DataContainer<Data.Root>.Data.packs[1]);
	}

	void RefreshUIWithEvent ()
	{
		// Skipped in editor play, where StartLevel does not set up the UI.
		if (lastSceneName.Equals("EditorScene")) // 에디터에서 온 경우 생략
			return;

		playSceneUI.RefreshOnMove();
	}

	public void RefreshRewardBtn ()
	{
		// Available when a video can play and the Daily5 limit allows it, but not on first run
		// while the player already holds hints.
		bool isAvailable = RewardManager.IsVideoAvailable () && RewardManager.Check("Daily5");
		if (Context.BMPlatform.isFirstRun && Wallet.GetItemCount("hint") > 0)
			isAvailable = false;

		// 리워드 버튼 색상 조정
		reward_bg.spriteName = isAvailable ? "btn_small_blue" : "btn_small_gray";

		// 리워드 버튼 클릭 가능 여부 설정
		rewardBtn.GetComponent<BoxCollider> ().enabled = isAvailable;

		// 리워드 버튼 힌트 아이콘 활성화 여부 설정
		rewardBtnHintIcon.SetActive (isAvailable);

		// Shows a countdown to the next local midnight once the daily limit is used up, except on
		// first run.
		bool showTimer = !RewardManager.Check("Daily5") && !Context.BMPlatform.isFirstRun;
		rewardTimer.gameObject.SetActive(showTimer);
		if(showTimer) {
			rewardTimer.Set(DateTime.Now.Date.AddDays(1), null);
			rewardTimer.Go();
		}

		DWATTHelper.logEvent("Reward", isAvailable ? "Show" : "Hide", "PlayScene");
	}

	/// <summary>
	/// Greys out the reward button and disables its collider and hint icon.
	/// </summary>
	public void DisableRewardBtn ()
	{
		// 리워드 버튼 색상 조정
		reward_bg.spriteName = "btn_small_gray";

		// 리워드 버튼 클릭 가능 여부 설정
		rewardBtn.GetComponent<BoxCollider> ().enabled = false;

		// 리워드 버튼 힌트 아이콘 활성화 여부 설정
		rewardBtnHintIcon.SetActive (false);
	}

	/// <summary>
	/// 모든 타일이 채워졌는지 체크. 모두 채워져 있다면 레벨클리어 함수 호출.
	/// </summary>
	void CheckClear ()
	{
		// Runs after every logic OnDidUp; clearing needs every tile's floor colored, not just
		// every hole connected.
		if(Board.tileList.All(t => t.IsFloorColored)==true)
			ClearLevel ();
	}

	void OnClick (tk2dUIItem item)
	{
		// Clicks are ignored while the clear sequence has closed the gate.
		if(enableBtn == false) {
			Debug.LogError("is enable button fail" + Time.time);
			return;
		}

		switch(item.name)
		{
		case "Reset":
			// A reset logs a failed attempt first. On the fifth reset, the hint button is
			// emphasized if the player has hints, otherwise the reward button if it is available.
			ClearStageEvent(false);
			BMSoundHelper.Play("button_click", autoRelease: false);

			board.Initialize ();
			logic.ResetPipeLines ();
			logic.StartLogic ();

			playSceneUI.Refresh ();

				
			usedResetCountInLevel++;
			if (usedResetCountInLevel == 5)
			{
				if (Wallet.GetItemCount("hint") > 0 && isEmphasizedHint == false)
				{
					isEmphasizedHint = true;
					hintBtnZoomCatcher.Show();
				}
				else if (reward_bg.spriteName.Equals("btn_small_blue") && isEmphasizedReward == false)
				{
					isEmphasizedReward = true;
					rewardBtnZoomCatcher.Show();
				}
			}
			
			break;

		case "Prev":
			DWATTHelper.endStageEvent();
			ClearStageEvent(false);
			BMSoundHelper.Play("button_click", autoRelease: false);

			// The stage end and failure quality are logged even when already at the first level.
			if(levelIdx==0) return;

			levelIdx--;
			StartLevel ();
			break;

		case "Next":
			BMSoundHelper.Play("button_click", autoRelease: false);

			// On the last level nothing is logged and nothing happens.
			if(levelIdx==CurrentPack.levels.Length-1) return;

			DWATTHelper.endStageEvent();
			ClearStageEvent(false);
			// Trial packs stop at levelIdx 4, unless the trial reward was seen, and at levelIdx 9
			// with a lock popup. Buying switches to DEFAULT; the trial2 result continues only from
			// the first stop.
			if(status == PLAYSCENE_STATUS.TRIAL) {
				
				bool sawAd = PlayerPrefs.GetInt(CurrentPack.name + "ShowTrial1Reward", 0)==1;
				if(levelIdx==4 && sawAd==false)	{
					object p = new object[] {CurrentPack, PACKLOCKPOPUP_FROM.TRIAL1};
					Scene.ShowPopup("PackageLockPopup", p, (result)=>{
						if(result.Equals("buy")) {
							status = PLAYSCENE_STATUS.DEFAULT;
							levelIdx++;
							StartLevel ();
						}
						else if(result.Equals("trial2")) {
							levelIdx++;
							StartLevel ();
						}
					});
				}
				else if(levelIdx==9)  {
					object p = new object[] {CurrentPack, PACKLOCKPOPUP_FROM.TRIAL2};
					Scene.ShowPopup("PackageLockPopup", p, (result)=>{
						if(result.Equals("buy")) {
							status = PLAYSCENE_STATUS.DEFAULT;
							levelIdx++;
							StartLevel ();
						}
					});
				}
				else {
					levelIdx++;
					StartLevel ();
				}
			}
			else {
				levelIdx++;
				StartLevel ();
			}

			break;

		case "Hint":
			BMSoundHelper.Play("button_click", autoRelease: false);

			// With no hints the store opens instead; a hint is spent only when logic reports that
			// it used one.
			if(Wallet.GetItemCount("hint") < 1)
			{
				
				Scene.ShowPopup("StorePopup", null, delegate (object anything) {
					playSceneUI.Refresh();
				});
				
				return;
			}

			if(logic.UseHint())
				Wallet.Use("hint", 1, null);

			playSceneUI.Refresh();
			break;

		case "Undo":
			BMSoundHelper.Play("button_back", autoRelease: false);

			logic.Undo();
			break;

		case "Reward":
			BMSoundHelper.Play("button_click", autoRelease: false);
			DWATTHelper.logEvent("Reward", "Click", "PlayScene");
				
			if(RewardManager.IsVideoAvailable())
			{
				// After the video: one hint, one count toward the Daily5 limit, a button refresh
				// and the special panel without its reward button.
				RewardManager.ShowVideoAd("PlayScene", delegate {

					Wallet.Gain("hint", 1, "ads");
					RewardManager.AddLimitCount("Daily5");

					RefreshRewardBtn ();

					specialLevelClear.ShowRewardBtn(false);
					specialLevelClear.callback = delegate { 
						specialLevelClear.gameObject.SetActive(false);
						playSceneUI.Refresh();
					};
					specialLevelClear.gameObject.SetActive(true);
				});
			}
			break;

		case "Back":
			// Tutorial exits skip stage logging. Leaving a tutorial entered from PlayScene returns
			// to the saved level and clears the snapshot.
			if(status != PLAYSCENE_STATUS.TUTORIAL) {
				DWATTHelper.endStageEvent();
				ClearStageEvent(false);
			}
			
			BMSoundHelper.Play("button_back", autoRelease: false);
			
			if(status == PLAYSCENE_STATUS.DAILY)
				Scene.ChangeTo ("DailyPuzzleScene", "PlayScene");
			else if(status == PLAYSCENE_STATUS.TUTORIAL) {
				if(lastSceneName.Equals("PlayScene")) {
					Scene.ChangeTo ("PlayScene", new object[]{(int)lastLevel.x, (int)lastLevel.y, pluperfectSceneName});

					lastLevel = Vector2.zero;
					pluperfectSceneName = string.Empty;
					isLastLevelSaved = false;
				}
				else
					Scene.ChangeTo ("PackageScene", DataContainer<Data.Root>.Data.packs[1]);
			}
			else
				Scene.ChangeTo ("LevelScene", new object[]{DataContainer<Data.Root>.Data.packs[packIdx], "PlayScene"});

			break;

		case "Setting":
			BMSoundHelper.Play("popup");
			BMSoundHelper.Play("button_click", autoRelease: false);

			Scene.ShowPopup("PausePopup");
			break;

		default:
			break;
		}
	}

	void ShowHavingFunPopup () {
		// Yes leads to the feedback notice and no leads to the rate-us notice.
		Scene.ShowPopup("NoticePopup", "HavingFun", delegate(object result) {

			BMSoundHelper.Play("popup");
			switch(result as string) {
			case "x":
				break;
				
			case "yes":
				ShowFeedbackPopup();
				break;
				
			case "no":
				ShowRateUsPopup();
				break;
			}
		});
	}

	void ShowRateUsPopup () {
		// The no result opens the store page and marks the player as rated in saved data.
		Scene.ShowPopup("NoticePopup", "RateUs", delegate(object result) {
			BMSoundHelper.Play("popup");
			switch(result as string) {
			case "x":
				break;
				
			case "yes":
				break;
				
			case "no":
				UncleBill.OpenStore(null, true);

				DataContainer<Root>.Data.savedata.record.rated = true;
				DataContainer<Root>.Data.savedata.SaveContext();
				break;
			}
		});
	}
	
	void ShowFeedbackPopup () {
		// The no result opens the help page in the browser.
		Scene.ShowPopup("NoticePopup", "Feedback", delegate(object result) {
			BMSoundHelper.Play("popup");
			switch(result as string) {
			case "x":
				break;
				
			case "yes":
				break;
				
			case "no":
				Application.OpenURL("https://help.example/new/");
				break;
			}
		});
	}
	
	public void DoDataExchange ()
	{
	}

	void OnEscape ()
	{
		// Ignored while the clear sequence holds the gate closed; like Back, it logs the stage end
		// except in the tutorial.
		if(enableBtn == false) return;

		if(status != PLAYSCENE_STATUS.TUTORIAL) {
			DWATTHelper.endStageEvent();
			ClearStageEvent(false);
		}

		BMSoundHelper.Play("button_back", autoRelease: false);

		// Escape goes back to the daily puzzle from a daily level, as Back does, and to the package
		// screen only when the level was entered from MainScene.
		if(status == PLAYSCENE_STATUS.DAILY)
			Scene.ChangeTo ("DailyPuzzleScene", "PlayScene");
		else if(lastSceneName.Equals("MainScene")) // 메인에서 진입한 경우에만
			Scene.ChangeTo ("PackageScene", CurrentPack);
		else
			Scene.ChangeTo ("LevelScene", new object[]{DataContainer<Data.Root>.Data.packs[packIdx], "PlayScene"});
	}

	public void ZoomInCircle ()
	{
		// The circle effects react only while logic is enabled, so they stay still after
		// ClearLevel ends the logic.
		if(logic.enabled==false) return;
		circle.ZoomIn ();
	}

	public void ZoomOutCircle ()
	{
		if(logic.enabled==false) return;
		circle.ZoomOut ();
	}

	public void ThickCircle ()
	{
		if(logic.enabled==false) return;
		circle.Thick ();
	}

	// 완전히 비어 있는 하이라이트 타일을 하나만 찾아 해당 위치에 하이라이트 타일을 올린다.
	public void HighlightTile ()
	{
		// Finds the tile under the pointer by index, then the first other empty tile of the same
		// color, and highlights that one.
		if(logic.enabled==false) return;
        //onmousedown 이벤트에서 발생합니다

        //현재 감지되고 있는 노드가 존재하지 않는 경우, 리턴
        if (Logic.tileIndexOnMouse == -1)
			return;

		//감지된 인덱스의 타일
		Tile clickedT = Board.tileList.First (t => t.index == Logic.tileIndexOnMouse);
        
		//감지된 타일이 없는 경우(보드가 올바르게 초기화되지 않은 경우) 리턴
		if (clickedT == null)
			return;

        //해당 타일과 같은 색깔을 가지고 있는 빈 타일
        Tile emptyTileAndSameColor = Board.tileList.First (t => (t.ColorIdx == clickedT.ColorIdx) && t.IsEmpty && (t != clickedT));
     
		if (emptyTileAndSameColor != null)
			highlighting.Show (emptyTileAndSameColor);
	}

	public void FollowCircle ()
	{
		// Called each frame while pressed, keeping the circle under the pointer.
		if(logic.enabled==false) return;
		circle.FollowMouse ();
	}

	public void EmphasizeHintBtn ()
	{
		// On each release after 80 seconds of play, the hint button is emphasized if hints are
		// held, otherwise the reward button if it is available, each once per level.
		elapseTime = Time.time - startTime;

		if (elapseTime > 80f)
		{
			if (Wallet.GetItemCount("hint") > 0 && isEmphasizedHint == false)
			{
				isEmphasizedHint = true;
				hintBtnZoomCatcher.Show();
			}
			else if (reward_bg.spriteName.Equals("btn_small_blue") && isEmphasizedReward == false)
			{
				isEmphasizedReward = true;
				rewardBtnZoomCatcher.Show();
			}
		}
	}

    public void InvalidateTheme()
    {
        
        // Shows the decoration for the saved theme, or hides it when the theme is NONE.
        if (DataContainer<Root>.Data.savedata.record.theme != THEME.NONE)
            xmasDeco.Show(DataContainer<Root>.Data.savedata.record.theme);
        else
            xmasDeco.Hide();
    }
    #endregion
}
