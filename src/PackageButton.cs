/*
 * Fills one package button from the Nth live pack of a category and routes its taps. Init must run
 * first, since it stores the pack and the click callback. A pack is locked unless its data or its
 * saved record marks it open. Locked buttons show unlockLevelNumber or a key. Cheat mode bypasses
 * the lock popups on tap.
 */
using UnityEngine;
using System.Linq;
using PriveLio.Diagnostics;


/*
 * PackageButton
 * 패키지팝업에 표시되는 버튼 핸들러
 */

public class PackageButton :  BMRecycler
{
    [SerializeField]
    tk2dSlicedSprite background;

    [SerializeField]
    tk2dSlicedSprite desc_bg;

    [SerializeField]
    tk2dSlicedSprite progress_bg;

    [SerializeField]
    GameObject lockWithLabel;

    [SerializeField]
    GameObject lockWithKey;

    [SerializeField]
    GameObject progress;

    [SerializeField]
    tk2dTextMesh titleLabel;

    [SerializeField]
    tk2dTextMesh descLabel;

    [SerializeField]
    PackageProgress packProgress;

	[SerializeField]
	GameObject crown;

    [SerializeField]
    tk2dTextMesh locklabel;

    [SerializeField]
    GameObject lockBubble;

    [SerializeField]
    GameObject artIcon;
	
	[SerializeField]
    GameObject newBadge;

	[SerializeField]
	PackageButtonXmasDeco xmasDeco;


    int packageIdx;
    Data.Package pack;
    System.Action<int> OnClickEvent;

	
    public void Init(int packageIndex, System.Action<int> onClickCallback, PAGE_MODE mode)
    {
        // pack 설정 (packageIdx 설정)        
        pack = DataContainer<Data.Root>.Data.packs.ToList()
                .Where(p => 
                    p.onLive && 
                    p.packCategory.Equals(mode.ToString()))
                .ToList()[packageIndex];


        // packageIndex counts only live packs whose packCategory equals the mode name, so it
        // differs from pack.num, which the callback receives.
        packageIdx = pack.num;

        // 백그라운드 이미지 리소스 지정
        background.spriteName = "btn_" + pack.color;
        artIcon.SetActive(false);
        // Art packs replace the colour sprite and show the art icon.
        if (pack.name.Contains("art"))
        {
            background.spriteName = "artpack_packagebtn";
            artIcon.SetActive(true);
        }

        // 정보 부분 백그라운드 리소스 지정
        desc_bg.spriteName = "bg_info_" + pack.color;
        progress_bg.spriteName = "bg_info_" + pack.color;
		


        // 잠긴 팩인지
        lockBubble.SetActive(IsLocked);
		
        // 오픈된 팩인지
        progress.SetActive(!IsLocked);


        lockWithLabel.SetActive(false);
        lockWithKey.SetActive(false);
        if (IsLocked)
        {
            // A positive unlockLevelNumber shows a numbered lock; zero or less shows the key lock.
            if (pack.unlockLevelNumber > 0)
            {
                lockWithLabel.SetActive(true);
                locklabel.text = pack.unlockLevelNumber.ToString();
            }
            else
            {
                lockWithKey.SetActive(true);
            }
        }


        // The new badge marks unlocked packs released in the current version, and a perfect clear
        // hides it again below.
        newBadge.SetActive(pack.releaseVersion.Equals(VersionManager.CurrentVersion) && !IsLocked);

        // 팩이름, 라벨 설정
        titleLabel.text = pack.title;
        // Titles over 10 characters shrink from 0.75 to 0.65.
        titleLabel.scale = (pack.title.Length > 10) ? new Vector3(0.65f, 0.65f, 1f) : new Vector3(0.75f, 0.75f, 1f);

        descLabel.text = pack.description;
        packProgress.Set(pack);

        crown.SetActive(pack.IsPerfectClear);

        if (pack.IsPerfectClear)
        {
            newBadge.SetActive(false);
        }


        // 이벤트 등록
        OnClickEvent = onClickCallback;
		
		// 사이드 꾸미기
		if(DataContainer<Data.Root>.Data.savedata.record.theme == THEME.XMAS){
			// Only the XMAS theme decorates the sides, passing pack.num to pick the snow.
			xmasDeco.Show( pack.num );
		}else{
			xmasDeco.Hide();
		}
    }


    void OnClickPackageButton()
    {
        BMSoundHelper.Play("button_click");

        // A locked pack not on sale shows a notice, and a locked pack on sale opens the purchase
        // popup. Open packs, or any pack in cheat mode, call the callback with pack.num.
        if (IsLocked && !pack.onSale && !Player.EnableCheat)
        {
            // 열리지 않는 패키지 보여줄 때
            ShowNoticePopup();
        }
        // 판매중이면 판매팝업을 보여준다
        else if (IsLocked && pack.onSale && !Player.EnableCheat)
        {
            Scene.ShowPopup("PackageLockPopup", new object[] { pack, PACKLOCKPOPUP_FROM.PACKAGESCENE });
        }
        // 아닐 때 팩이 오픈되었으면 레벨씬으로 이동
        else
        {
            if (OnClickEvent != null)
                OnClickEvent(this.packageIdx);
        }

    }

    bool IsLocked
    {
        get{
            return (!pack.isOpen) && (!pack.record.isOpen);
        }

    }

    /// <summary>
    /// Edits the shared PackLock entry in NoticePopupHandler's static list before opening the
    /// popup, so the text stays changed for later uses of that key. A missing entry makes First
    /// throw.
    /// </summary>
    void ShowNoticePopup()
    {
        Debugger.Assert(!string.IsNullOrEmpty(pack.unlockDescription), "unlocked pack need unlockDescription!");

        // 공지 팝업 ---------------------
        // 문구 바꾸기
        NoticePopupInfo info = NoticePopupHandler.NoticePopupInfoList.First(n => n.key.Equals("PackLock"));
        info.titleLabel = pack.title;
        info.contentLabel = pack.unlockDescription;
        //-------------------------------
        Scene.ShowPopup("NoticePopup", "PackLock");
    }
}
