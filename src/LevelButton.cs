/*
 * Draws one level cell from its Data.Level and the pack passed to Refresh, and opens PlayScene on
 * tap. Refresh must run before a click, because OnClickBtn reads the stored pack. For packs that
 * are on sale but not opened, two trial levels are gated behind PackageLockPopup.
 */
using UnityEngine;
using PriveLio.Diagnostics;


/*
 * LevelButton
 * LevelScene에 존재하는 라벨을 담당
 */
public class LevelButton : BMRecycler {
    [SerializeField]
    private tk2dSprite bgSprite;

    [SerializeField]
    private GameObject lockSprite;

    [SerializeField]
    private GameObject star;

    [SerializeField]
    private GameObject check;

    [SerializeField]
    private tk2dTextMesh levelLabel;

    [SerializeField]
    private GameObject palette;

    public Data.Level level;
    public Data.Package pack;
	
	public void Refresh( Data.Package _pack ) {
		pack = _pack;
        
        // level.num is zero-based and the label shows num+1. With LastClearedLevelIdx 4, levels
        // 0–5 are open and 5 is the new one. num 29, 59 and so on are gift levels, and the clear
        // sprite outranks gift, new and off.
        bool isOpenLevel = level.num <= pack.LastClearedLevelIdx + 1;
                
        // 데이터 백업
        bool isClear = level.record.isClear;
        bool isPerfectClear = level.record.isPerfectClear;
        
        
        // 새로 풀리는 레벨인지
        bool isNewLevel = level.num - 1 == pack.LastClearedLevelIdx;
        
        // 선물레벨인지
        bool isGiftLevel = (level.num + 1) % 30 == 0;
        
        // 레벨 표시. 개방된것만 표시
        levelLabel.text = isOpenLevel ? (level.num + 1).ToString() : string.Empty;
        
        // 스프라이트 표시
        bgSprite.spriteName = isClear ? "level_green" : (isGiftLevel ? "level_gift" : (isNewLevel ? "level_red" : "level_off"));
		
        // 잠금여부
        lockSprite.SetActive(!isOpenLevel);
        // Colliders follow the open state, but cheat mode re-enables every cell so locked levels
        // can be tapped.
        this.GetComponent<BoxCollider>().enabled = isOpenLevel;
        if (Player.EnableCheat)
        {
            this.GetComponent<BoxCollider>().enabled = true;
        }

        // 클리어 데이터
        star.SetActive(isPerfectClear);
        // Star and check are exclusive: a perfect clear gets the star only, a plain clear gets the
        // check.
        check.SetActive(isClear && !isPerfectClear);
        // 팔레트
        palette.SetActive(IsArtLevel);
        
    }
	
	public void OnClickBtn( tk2dUIItem item ) {
        BMSoundHelper.Play("button_click");
		
        // 무료레벨 처음. 5레벨일 때
        if (!pack.record.isOpen && pack.onSale)
		{
			// This is a per-pack PlayerPrefs flag. When it is 1, level 5 skips the popup and falls
			// through to normal play.
			var isShowedTrial1Reward = PlayerPrefs.GetInt(pack.name + "ShowTrial1Reward", 0) == 1;
			
			// trial1
            if (level.num == 5 && !isShowedTrial1Reward) 
			{
                Scene.ShowPopup("PackageLockPopup", new object[] { pack, PACKLOCKPOPUP_FROM.TRIAL1 }, result =>
                {
                    // Play continues only on these results; any other result leaves the player on
                    // this screen.
                    if (result.Equals("buy") || result.Equals("trial2"))
                    {
                        Scene.ChangeTo("PlayScene", pack.num, level.num, "LevelScene");
                    }
                });
            }
            else if(level.num == 10)
            {
                // trial2
                Scene.ShowPopup("PackageLockPopup", new object[] { pack, PACKLOCKPOPUP_FROM.TRIAL2 }, result =>
                {
                    // Level 10 always shows the second trial popup for an unopened sale pack, and
                    // only a purchase continues.
                    if (result.Equals("buy"))
                    {
                        Scene.ChangeTo("PlayScene", pack.num, level.num, "LevelScene");
                    }
                });
            }
            else
            {
                Scene.ChangeTo("PlayScene", pack.num, level.num, "LevelScene");
            }
        }
        else
        {
            Scene.ChangeTo("PlayScene", pack.num, level.num, "LevelScene");
        }
	}

    /// <summary>
    /// The palette marks art levels only in packs whose name lacks "art".
    /// </summary>
    bool IsArtLevel
    {
        get {
            return level.isArtLevel && !(pack.name.Contains("art"));
        }
    }
}
