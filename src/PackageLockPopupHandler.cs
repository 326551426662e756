/*
 * Offers the purchase of one locked pack and arranges its layout by where the popup was opened
 * from. OnEnterPopup reads a Package and a PACKLOCKPOPUP_FROM value, then RefreshUI fills the
 * labels, looks up the pack's shop item and positions the widgets. AddShowCount adds one to a
 * per-item display counter in PlayerPrefs. OnClick sends button presses, by object name, to a
 * purchase through Cashier, a rewarded video through RewardManager, or a close. The shop item
 * found in RefreshUI is kept in sItem and reused by AddShowCount and the purchase, so RefreshUI
 * must run first.
 */
using System;
using PriveLio;
using PriveLio.Diagnostics;
using Data;
using UnityEngine;

/// <summary>
/// 팩 구매 시도 팝업 핸들러
/// </summary>
public class PackageLockPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField]
    private tk2dTextMesh titleLabel;
    [SerializeField]
    private tk2dTextMesh packNameLabel;
    [SerializeField]
    private tk2dTextMesh priceLabel;
    [SerializeField]
    private GameObject trialBtn;
    [SerializeField]
    private Transform title;
    [SerializeField]
    private Transform content;
    [SerializeField]
    private Transform unlockBtn;

    [SerializeField]
    private GameObject fromPackSceneContent;
    [SerializeField]
    private GameObject afterTrialContent;

    /// <summary>
    /// 해제할 팩
    /// </summary>
    private Package pack;
    /// <summary>
    /// Shop item for the current pack, filled by RefreshUI; the unlock purchase and the show
    /// counter both read it.
    /// </summary>
    private PriveLio.ShopItem sItem;

    /// <summary>
    /// 어디에서 팝업했는가
    /// </summary>
    private PACKLOCKPOPUP_FROM popupFrom;

    #region IPopupWnd members
    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        Debugger.Assert(param != null, "param cannot be null!");

        // The parameter must be an object array with the Package at index 0 and the source at
        // index 1; a shorter array or other types there throw when cast or indexed.
        var args = (object[])(param);
        this.pack = (Package)(args[0]);
        this.popupFrom = (PACKLOCKPOPUP_FROM)(args[1]);

        // Keep this order: AddShowCount builds its key from sItem, which RefreshUI assigns.
        RefreshUI();
        AddShowCount();
    }

    public void OnLeavePopup()
    {
        // nothing to do
    }
    #endregion

    #region global
    public void OnEscape()
    {
        Scene.ClosePopup("PackageLockPopup", string.Empty);
    }
    #endregion

    #region widget callbacks
    private void RefreshUI()
    {
        this.titleLabel.text = this.pack.title + " Pack";
        this.packNameLabel.text = this.pack.title;

        // The shop id is the pack name plus "pack", so a pack named "forest" looks up
        // "forestpack".
        sItem = Context.UncleBill.GetShopItemByID(pack.name + "pack");
        this.priceLabel.text = "$ " + sItem.price;

        // TRIAL2 hides the trial button and moves the title, content and unlock button to their
        // own positions. TRIAL1 and every other source share the other set of positions and keep
        // the trial button, and they differ only in which content object is shown.
        if (popupFrom == PACKLOCKPOPUP_FROM.TRIAL2)
        {
            afterTrialContent.SetActive(false);
            fromPackSceneContent.SetActive(true);

            trialBtn.SetActive(false);

            title.localPosition = new Vector3(0, -0.23f, -5);
            content.localPosition = new Vector3(0, -0.27f, -1);
            unlockBtn.localPosition = new Vector3(0, -4.25f, 0);
        }
        else if (popupFrom == PACKLOCKPOPUP_FROM.TRIAL1)
        {
            afterTrialContent.SetActive(true);
            fromPackSceneContent.SetActive(false);

            trialBtn.SetActive(true);

            title.localPosition = new Vector3(0, -0.05f, -5);
            content.localPosition = new Vector3(0, 0.29f, -1);
            unlockBtn.localPosition = new Vector3(0, -3.5f, 0);
        }
        else
        {
            afterTrialContent.SetActive(false);
            fromPackSceneContent.SetActive(true);

            trialBtn.SetActive(true);
            
            title.localPosition = new Vector3(0, -0.05f, -5);
            content.localPosition = new Vector3(0, 0.29f, -1);
            unlockBtn.localPosition = new Vector3(0, -3.5f, 0);
        }
    }

    private void OnClick(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click");

        switch (item.gameObject.name)
        {
            case "UnlockBtn":
                // In the purchase callback the pack is marked open and saved before any close, so
                // the unlock is stored whatever the source. Sources other than the three listed
                // are unlocked but the popup stays open.
                Cashier.BuyItem(sItem, delegate 
                {
                    pack.record.isOpen = true;
                    pack.SaveContext();

                    switch (popupFrom)
                    {
                        case PACKLOCKPOPUP_FROM.PACKAGESCENE:
                            Scene.ClosePopup("PackageLockPopup", string.Empty);
                            Scene.ChangeTo("LevelScene", new object[] { pack, "PackageScene" });
                            break;
                        case PACKLOCKPOPUP_FROM.TRIAL1:
                            Scene.ClosePopup("PackageLockPopup", "buy");
                            break;
                        case PACKLOCKPOPUP_FROM.TRIAL2:
                            Scene.ClosePopup("PackageLockPopup", "buy");
                            break;
                    }
                });

                break;
            case "TrialBtn":
                // The click is logged before the video check, so it is recorded even when no video
                // can play.
                DWATTHelper.logEvent("Reward", "Click", "StorePopup");

                // With no video available, nothing else happens and the popup stays open.
                if (RewardManager.IsVideoAvailable())
                {
                    RewardManager.ShowVideoAd("PackageLockPopup", delegate
                    {
                        // TRIAL2 has no case here; RefreshUI hides the trial button for that
                        // source.
                        switch (popupFrom)
                        {
                            case PACKLOCKPOPUP_FROM.PACKAGESCENE:
                                Scene.ClosePopup("PackageLockPopup", string.Empty);
                                Scene.ChangeTo("LevelScene", new object[] { pack, "PackageScene" });
                                break;
                            case PACKLOCKPOPUP_FROM.TRIAL1:
                                // The flag key is the pack name plus "ShowTrial1Reward". It is
                                // written and saved before the popup closes with the "trial2"
                                // result.
                                PlayerPrefs.SetInt(pack.name + "ShowTrial1Reward", 1);
                                PlayerPrefs.Save();
                                Scene.ClosePopup("PackageLockPopup", "trial2");
                                break;
                        }
                    });
                }
                break;
            case "btn_x":
                // From PlayScene, closing also switches to LevelScene with the pack and
                // "PackageUnlockPopup". Elsewhere it behaves like escape and closes with an empty
                // result.
                if (Scene.CurrentScene().name.Equals("PlayScene"))
                {
                    Scene.ClosePopup("PackageLockPopup", "x");
                    Scene.ChangeTo("LevelScene", new object[] { this.pack, "PackageUnlockPopup" });
                }
                else
                {
                    OnEscape();
                }
                break;
        }
    }
    #endregion

    private void AddShowCount()
    {
        // The key is the shop item id plus a fixed suffix, so "forestpack" becomes
        // "forestpackShowCountAtPackageUnlockPopup". A missing key reads as 0, so the first
        // showing stores 1.
        string key = sItem.id + "ShowCountAtPackageUnlockPopup";
        int count = PlayerPrefs.GetInt(key, 0);

        PlayerPrefs.SetInt(key, count + 1);
        PlayerPrefs.Save();
    }
}
