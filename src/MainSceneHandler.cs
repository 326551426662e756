/*
 * Runs the main menu. On entry it reads the PlayerPrefs tutorial flag to choose between the menu
 * buttons and the tutorial button, queues a gift popup inside fixed time windows, and picks a
 * promotion pack. RefreshUI re-derives the ad-free button, A/B label, theme decoration, daily
 * puzzle button and cheat indicator. The skip, A/B and cheat handlers rerun it. Click handlers
 * play a sound and then change scene or open a popup.
 */
using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Store;
using TMPro;
using System.Linq;

/* 
 * MainSceneHandler
 * 메인신 핸들러
 */

public class MainSceneHandler : MonoBehaviour, IGameScene
{
    [SerializeField]
    private tk2dCamera cam;

#pragma warning disable 0649
    [SerializeField]
    private GameObject curtain;

    [SerializeField]
    private GameObject EditorBtn;

    [SerializeField]
    private GameObject adfreeBtn;

    [SerializeField]
    private GameObject tutoBtn;

    [SerializeField]
    private GameObject[] btns;

    [SerializeField]
    private TextMeshPro ABTestLabel;

    [SerializeField]
    private GameObject ABTestGO;

    [SerializeField]
    public SpecialLevelClear specialLevelClear;

	[SerializeField]
	private SceneDeco xmasDeco;

    [SerializeField]
    private GameObject promotionBtn;

    [SerializeField]
    private DailyPuzzleButton dailyPuzzleBtn;

    [SerializeField]
    private GameObject onCheatCheck;

    [SerializeField]
    private GameObject onCheatObject;
#pragma warning restore 0649

    public static MainSceneHandler Instance;

    Data.Package promotionPack;
	
	
	private void Awake()
	{
		// Keeps the first handler as Instance; later ones leave it unchanged, and the assert
		// checks that one was set.
		if (Instance == null) Instance = GetComponent<MainSceneHandler>();
		Debugger.Assert(Instance != null);
		xmasDeco = this.GetComponent<SceneDeco>();
	}


    public void OnEnterScene( System.Object param )
    {
        EditorBtn.SetActive(false);
        ABTestGO.SetActive(false);
        onCheatObject.SetActive(false);

        // 튜토 완료했는지 여부
        bool isTutoDone = PlayerPrefs.GetInt("TutoDone", 0) == 1;
		// The tutorial open event is logged on every entry until TutoDone becomes 1.
		if (!isTutoDone)
		{
			DWATTHelper.logEvent("tutorial", "open");
        }
		
		// 버튼 표시
        btns[0].SetActive(isTutoDone);
        btns[1].SetActive(isTutoDone);
        btns[2].SetActive(isTutoDone);
		btns[3].SetActive(isTutoDone);
		
        // 튜토 off면 튜토활성 on
        tutoBtn.SetActive(!isTutoDone);

        if (IsTimeToReceiveXmasGift)
        {
            Scene.QueuePopup("XmasGiftPopup");
        }

        // This is recomputed on each entry, though RefreshUI still keeps promotionBtn hidden.
        promotionPack = GetPromotionPack();

        RefreshUI();

        if (isTutoDone)
        {
            CrossPromotionManager.Instance.Show("MainScene", CP_Mode.ROLLING);
        }
    }

    public void RefreshUI()
    {
        // Owning an adfree item or UncleBill.IsRich each counts as ad-free.
        bool isRich = (Wallet.GetItemCount("adfree") > 0) || (UncleBill.IsRich);

        adfreeBtn.SetActive(false);
        if (PlayerPrefs.GetInt("TutoDone", 0) == 1 && !isRich)
        {
            adfreeBtn.SetActive(true);

            // Counts every refresh that shows the button, including reruns from the cheat and A/B
            // toggles.
            int count = PlayerPrefs.GetInt("adfreeShowCountAtMainScene", 0);
            PlayerPrefs.SetInt("adfreeShowCountAtMainScene", count + 1);

        }

        // AB테스트 데이터셋 표시
        ABTestLabel.text = PlayerPrefs.GetString("DataSet","NONE");
        

        InvalidateTheme();


        // 프로모션 버튼 숨김
        promotionBtn.SetActive(false);
        

        // The daily puzzle entry appears only after the tutorial; DailyPuzzleButton decides
        // whether it is locked.
        if (PlayerPrefs.GetInt("TutoDone", 0) == 1)
        {
            dailyPuzzleBtn.Show();
        }
        else
        {
            dailyPuzzleBtn.Hide();
        }


        onCheatCheck.SetActive(Player.EnableCheat);
    }

    public void OnLeaveScene()
    {
        if (CrossPromotionManager.Instance.state == CP_State.SHOW)
        {
            CrossPromotionManager.Instance.Hide();
        }
    }

    private void InvalidateTheme()
    {
        if (DataContainer<Data.Root>.Data.savedata.record.theme != THEME.NORMAL)
        {
            xmasDeco.Show( DataContainer<Data.Root>.Data.savedata.record.theme );
        }
        else
        {
            xmasDeco.Hide();
        }
    }


    public void DoDataExchange()
    {
        
    }

    /// <summary>
    /// Returns true inside either gift window whose PlayerPrefs flag is still 0. GetInt defaults to
    /// 0, so a missing key counts as not yet received.
    /// </summary>
    private bool IsTimeToReceiveXmasGift
    {
        get
        {
            // 이브이고 이브 선물을 아직 받지 않았으면
            if (IsEve && PlayerPrefs.GetInt("isGot2018XmasEveGift") == 0){
                return true;
            }

            // 크리스마스이고 선물을 아직 받지 않았으면
            if (IsXmas && PlayerPrefs.GetInt("isGot2018XmasGift") == 0){
                return true;
            }

            return false;
        }
    }

    private bool IsEve {
        get {
			// This window uses the local clock from 18:00 to midnight of a fixed day, with both
			// ends exclusive.
			return System.DateTime.Now > new System.DateTime(2018, 12, 24, 18, 0, 0) && System.DateTime.Now < new System.DateTime(2018, 12, 25, 0, 0, 0);
        }
    }

    private bool IsXmas {
        get {
			// This window runs from noon to midnight of the following day, on the same local
			// clock.
			return System.DateTime.Now > new System.DateTime(2018, 12, 25, 12, 0, 0) && System.DateTime.Now < new System.DateTime(2018, 12, 26, 0, 0, 0);
        }
    }

    /// <summary>
    /// Requires a non-null pack, a finished tutorial and VersionManager.IsOldPlayer.
    /// </summary>
    private bool IsTimeToShowPromotion(Data.Package pack)
    {
        // 튜토완료했고 && 프로모션팩이 있고 && 기존유저면 (패치도 못해본 오래된 유저 걸러내기)
        return (pack != null) && 
            (PlayerPrefs.GetInt("TutoDone", 0) == 1) &&
            (VersionManager.IsOldPlayer);
    }

    private Data.Package GetPromotionPack()
    {
        // Returns the first pack in data order that is on sale, unopened and not yet promoted. It
        // must also be released after the installed version, with versions compared as integers
        // from VersionStr2Int. At least one pack must match, because First throws otherwise.
        return DataContainer<Data.Root>.Data.packs.ToList().First(

            pack => 
            
                   pack.onSale                                                                   // 판매중이며
                && (!pack.record.isOpen)                                                         // 개방되지 않음
                && (PlayerPrefs.GetInt("isPromotionShown" + pack.name, 0) == 0)                  // 프로모션 창을 보여준 적 없으며
                && (VersionManager.iInstalledVersion  <  VersionManager.VersionStr2Int(pack.releaseVersion))  // 본인이 내려본 버전의 팩이 아닐 경우
            );
    }


    void OnClickPlay()
    {
        BMSoundHelper.Play("button_click");
        // Opens pack index 1; pack 0, level 0 is what the tutorial button plays.
        Scene.ChangeTo("PackageScene", DataContainer<Data.Root>.Data.packs[1]);
    }

    void OnClickPromotionBtn()
    {
        BMSoundHelper.Play("button_click");
        Scene.ChangeTo("PackageScene", promotionPack);
    }

    void OnClickEditor()
    {
        BMSoundHelper.Play("button_click");
        Scene.ChangeTo("EditorScene", null);
    }

    void OnEscape()
    {
        BMSoundHelper.Play("button_back");
        Scene.ShowPopup("NoticePopup", "Escape", (result) =>
        {
            BMSoundHelper.Play("popup");

            switch (result as string)
            {
                case "x": break;
                // Only "yes" quits; "x" and "no" just close the popup.
                case "yes": Application.Quit(); break;
                case "no": break;
            }
        });
    }

    void OnClickSetting()
    {
        BMSoundHelper.Play("button_click");
        BMSoundHelper.Play("popup");
        Scene.ShowPopup("SettingPopup");
    }

	
// 상점 버튼
    void OnClickShop()
    {
        BMSoundHelper.Play("button_click");
        BMSoundHelper.Play("popup");
        Scene.ShowPopup("StorePopup");
    }

    void OnClickAdfree()
    {
        BMSoundHelper.Play("button_click");
        Scene.ShowPopup("RemoveAdsPopup");
    }

    void OnClickTutorial()
    {
        BMSoundHelper.Play("button_click");
		DWATTHelper.logEvent("tutorial", "open");
        // TutoDone is saved before the tutorial starts, so the menu shows its full buttons on
        // return.
        PlayerPrefs.SetInt("TutoDone", 1);

        PlayerPrefs.Save();

        Scene.ChangeTo("PlayScene", 0, 0, "MainScene");
    }

    void OnClickSkip()
    {
        BMSoundHelper.Play("button_click");
		DWATTHelper.logEvent("tutorial", "skip");
        PlayerPrefs.SetInt("TutoDone", 1);
        PlayerPrefs.Save();
        // Re-enters with a null parameter, which OnEnterScene ignores, to rebuild the menu from
        // the new flag.
        OnEnterScene(null);
    }

    void OnClickABTest()
    {
    	// Toggles between A and B; from the default NONE, the first tap picks A.
    	string nextSet = (PlayerPrefs.GetString("DataSet","NONE") == "A") ? "B" : "A";

        // Data is reloaded with the new postfix before the choice is saved, and RefreshUI then
        // shows it on the label.
        DataContainer<Data.Root>.SetPostfix(nextSet);
        DataContainer<Data.Root>.Reload();

        PlayerPrefs.SetString("DataSet", nextSet);
        PlayerPrefs.Save();

        RefreshUI();
    }

    void OnClickDailyPuzzleBtn()
    {
        // Cheat mode bypasses the 30-level lock; otherwise a locked tap only shows the notice.
        if(dailyPuzzleBtn.IsLocked && !Player.EnableCheat)
        {
            Scene.ShowPopup("NoticePopup", "DailyPuzzleLock");
        }
        else
        {
            Scene.ChangeTo("DailyPuzzleScene", "MainScene");
        }
    }

    void OnClickOnCheat()
    {
        // Flips the global cheat flag, which LevelButton and PackageButton also read, then
        // refreshes the indicator.
        Player.EnableCheat = !Player.EnableCheat;

        RefreshUI();
    }
}
