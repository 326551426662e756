/*
 * Builds the level screen for the Data.Package passed in, with 30 levels per page. OnEnterScene
 * expects an object array holding the pack and the previous scene's name. It initialises one
 * LevelPage per page and jumps to a start page. Swipes and arrow taps end in RefreshUI, which
 * syncs the arrows, stars and theme with the pager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PriveLio.Diagnostics;

/*
 * LevelSceneHandler
 * 레벨화면 핸들러
 */

public class LevelSceneHandler : MonoBehaviour, IGameScene, IScrollLevel, IScrollPage
{
	[SerializeField]
	private tk2dCamera cam;
	
	[SerializeField]
	private GameObject curtain;

    [SerializeField]
    private tk2dUIScrollableArea scrollArea;

    [SerializeField]
    private tk2dUIScrollPage pager;

    [SerializeField]
    private tk2dTextMesh titleLabel;

    [SerializeField]
    private tk2dTextMesh titleShadow;

    [SerializeField]
    private GameObject arrowLeft;

    [SerializeField]
    private GameObject arrowRight;

    [SerializeField]
    private Transform pageRoot;

    [SerializeField]
    private GameObject[] allPages;
	
	[SerializeField]
    private StarCount starCount;

    [SerializeField]
    private SceneDeco xmasDeco;
	
	private Data.Package pack;
    private List<LevelPage> pageList = new List<LevelPage>();

	public void OnEnterScene( System.Object param ) {
        object[] args = (object[])param;
        pack = (Data.Package)args[0];
        
        // This is a ceiling division: 75 levels give 74/30+1 = 3 pages.
        int pageCount = ((pack.levels.Length-1) / 30) + 1;


        // 게임 내 페이지 수는 5고정
        allPages.ForEach(p => p.SetActive(true));
        // All pages are activated and the pager set to five before old pages are cleaned and the
        // used ones initialised. The page list is narrowed to the used pages afterwards.
        pager.customPages = allPages;
        pager.PageCount = 5;
		
		
        // 초기화, 생성
        pageList.ForEach(p => p.Clean());
        pageList.Clear();
        for (int i = 0; i < pageCount; i++) {
            LevelPage lp = pager.customPages[i].GetComponent<LevelPage>();
            pageList.Add(lp);
            lp.Init(i, this.pack);
        }

        // 타이틀 표시
        titleLabel.text = this.pack.title;
		titleLabel.scale = titleLabel.text.Length > 8 ? new Vector3(0.5f, 0.5f, 1f) : new Vector3(0.6f, 0.6f, 1f);
		titleShadow.text = this.pack.title;
        // The shadow uses the same title-length test and stays about a third larger than the
        // label.
        titleShadow.scale = titleLabel.text.Length > 8 ? new Vector3(0.67f, 0.67f, 1f) : new Vector3(0.8f, 0.8f, 1f);

        pager.customPages = pageList.Select(p => p.gameObject).ToArray();
        pager.PageCount = pageCount;


        // Returning from PlayScene opens the page of the last played level; any other source uses
        // the last cleared index.
        int toPage = ( (string)args[1]).Equals("PlayScene") ? GetLastPlayedLevelPage : GetLastClearedLevelPage;
        pager.ChangePage(toPage, false, 0.5f);

        RefreshUI();
    }
	
	
	private void Awake() {
		// Replaces the Inspector reference with the SceneDeco on this same object.
		xmasDeco = this.GetComponent<SceneDeco>();
	}
	
	
	/// <summary>
	/// Index 0–28 maps to page 0, 29–58 to 1, 59–88 to 2, 89–118 to 3, and 119 or more to 4.
	/// </summary>
	private int GetLastPlayedLevelPage{
		get {
			int idx = this.pack.record.lastPlayedLevelIdx;
			if( idx >= 119 ){
				return 4;
			}else if( idx >= 89){
				return 3;
			}else if( idx >= 59){
				return 2;
			}else if( idx >= 29){
				return 1;				
			}
			return 0;
		}
	}
	
	/// <summary>
	/// These are the same thresholds on the cleared index, so the page shown holds the next level:
	/// index 29 means level 30 is next, on page 1.
	/// </summary>
	private int GetLastClearedLevelPage{
		get {
			int idx = this.pack.LastClearedLevelIdx;
			if( idx >= 119 ){
				return 4;
			}else if( idx >= 89){
				return 3;
			}else if( idx >= 59){
				return 2;
			}else if( idx >= 29){
				return 1;				
			}
			return 0;
		}
	}

    public void RefreshUI()
    {
        arrowLeft.SetActive(pager.PageIndex != 0);
        // The right arrow hides on the last used page, computed with the same 30-per-page formula
        // as OnEnterScene.
        arrowRight.SetActive(pager.PageIndex != ((pack.levels.Length-1) / 30));

        pageList.ForEach(p => p.Refresh());


        starCount.Refresh();

        // Any theme other than NORMAL shows the decoration, passing the theme through.
        if (DataContainer<Data.Root>.Data.savedata.record.theme != THEME.NORMAL){
			xmasDeco.Show( DataContainer<Data.Root>.Data.savedata.record.theme );
		}
		else{
			xmasDeco.Hide();
		}
    }
	

    public void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
    {
        RefreshUI();
    }

    public void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
    {
       
    }

    public void OnUpdateLevel(tk2dUIScrollPage scrollPage, GameObject level, int pageIndex, int levelIndex, out bool enable)
    {
        // No level cells are enabled through this callback.
        enable = false;
    }

    public void OnLeaveScene()
    {
        
    }

    public void DoDataExchange()
    {

    }
	
	
	private void OnEscape()
    {
        BMSoundHelper.Play("button_back");
        Scene.ChangeTo("PackageScene", pack);
    }

    public void OnClickBackButton()
    {
        BMSoundHelper.Play("button_back");
        Scene.ChangeTo("PackageScene", pack);
    }

    private void OnClickArrowLeft()
    {
        pager.GoToPrevPage();
        RefreshUI();
    }

    private void OnClickArrowRight() {
        pager.GoToNextPage();
        RefreshUI();
    }
	

}
