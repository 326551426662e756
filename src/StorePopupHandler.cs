/*
 * Runs the store popup as a vertical scroll list of buttons: an optional reward-video button, the
 * ad-free button and the pooled hint shop items. btnList is the shared state, and its order fixes
 * each button's height, so the reward button is inserted at the front and the others are appended.
 * Entering the popup builds the list, refreshes the hint count label and bumps per-button show
 * counters in PlayerPrefs. The purchase, restore and reward callbacks refresh the same list and
 * label, then refresh the UI of whichever scene is current.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

using PriveLio;
using Store = PriveLio.Store;

public enum AXIS { X, Y, XY }
public enum DIR { NULL, LEFT, RIGHT, UP, DOWN }
public enum PAGE_MODE { BASIC, BONUS, PREMIUM }

public class StorePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField] private tk2dCamera cam;
    [SerializeField] private GameObject curtain;

    [SerializeField] private tk2dTextMesh hintNumLabel;

    [SerializeField] private tk2dUIScrollableArea scroll;
    [SerializeField] private float btnStartY;
    [SerializeField] private float btnGapY;
    [SerializeField] private float padding;

    [SerializeField] GameObject rewardButton;
    [SerializeField] GameObject adfreeButton;
    [SerializeField] GameObject adsfreePrice;
    [SerializeField] GameObject adsfreePurchased;
    [SerializeField] GameObject restoreButton;
    [SerializeField] Transform shopItemRoot;

    [SerializeField] GameObject adfreeWarningBtn_beforeBuy;

    [SerializeField] GameObject adfreeWarningBtn_afterBuy;

    /// <summary>
    /// Order here is the on-screen order; RefreshScroll lays the entries out by index.
    /// </summary>
    List<GameObject> btnList = new List<GameObject>();

	#region IPopupWnd implementation

	public void DoDataExchange()
	{

	}

	public void OnEnterPopup(object param)
	{
        // The restore button is hidden on every entry, before the list is rebuilt.
        restoreButton.SetActive(false);
        RefreshScroll();
        RefreshHintLabel();
        AddShowCount();
	}

	void RefreshScroll()
	{
        RefreshRewardButton();
        RefreshAdfreeButton();
		// Shop items are added only when no entry is named shopHintButton, so a refresh after a
		// purchase does not append the hint buttons a second time.
		if (!btnList.Any(b => b.name.Equals("shopHintButton")))
        {
            RefreshShopItems();
        }

        // Each button sits one gap below the previous one, at z -1; with btnStartY 0 and btnGapY
        // 100, the third entry (i = 2) lands at y -200.
        for (int i = 0; i < btnList.Count; i++)
        {
            btnList[i].transform.localPosition = new Vector3(0, btnStartY - btnGapY * i, -1);
        }

        // The visible length is the camera's screen height plus the scroll area's local y offset.
        scroll.VisibleAreaLength = cam.ScreenExtents.height + scroll.transform.localPosition.y;
        // Content covers two extra gaps beyond the button count; with 5 buttons, gap 100, start 50
        // and padding 20 this gives 100 * 7 + 50 + 20 = 770.
        scroll.ContentLength = btnGapY * (btnList.Count + 2) + btnStartY + padding;
    }

    void RefreshRewardButton()
    {
        // The reward button appears only when the player has no hints left, a video is available
        // and the Daily5 check passes.
        bool active = Wallet.GetItemCount(ItemKind.hint.ToString()) == 0
                      && RewardManager.IsVideoAvailable()
                      && RewardManager.Check("Daily5");

        if (active)
        {
            // The presence test matches on the object name reward, and Insert(0) puts the button
            // at the top of the list.
            if (!btnList.Any(b => b.name.Equals("reward")))
            {
                rewardButton.SetActive(true);
                btnList.Insert(0, rewardButton);
            }
        }
        else
        {
            if (btnList.Any(b => b.name.Equals("reward")))
            {
                rewardButton.SetActive(false);
                btnList.Remove(rewardButton);
            }
        }
    }

    void RefreshShopItems()
    {
		List<ShopItem> list = Context.UncleBill.shopItems.ToList();
        // Only shop items whose id contains hint get a pooled button under shopItemRoot; clicks
        // reach OnClickBuyItem on this object through SendMessage.
        list.Where(shopItem => shopItem.id.Contains("hint")).ForEach(shopItem => {
            ShopHintButton shopButton = BMPool.GetItem("shopHintButton", shopItemRoot).GetComponent<ShopHintButton>();
            tk2dUIItem uIItem = shopButton.gameObject.GetComponent<tk2dUIItem>();

            shopButton.item = shopItem;
            shopButton.Refresh();

            uIItem.sendMessageTarget = gameObject;
            uIItem.SendMessageOnClickMethodName = "OnClickBuyItem";

            // hint20 shows the hot badge and hint60 the best badge.
            if (shopItem.id.Equals("hint20"))
            {
                shopButton.ActivateHotBadge(true);
            }

            if (shopItem.id.Equals("hint60"))
            {
                shopButton.ActivateBestBadge(true);
            }
            btnList.Add(shopButton.gameObject);
		});
    }

    void RefreshAdfreeButton()
    {
        // The ad-free button is added once by reference, and the branches below then find it by
        // the name adfree.
        if (!btnList.Contains(adfreeButton))
        {
            btnList.Add(adfreeButton);
        }
		// Ad-free counts as bought when the wallet holds an adfree item or the store reports
		// IsRich.
		bool purchased = Wallet.GetItemCount(ItemKind.adfree.ToString()) > 0 || Store.UncleBill.IsRich;

        if (purchased)
        {
            if (btnList.Any(b => b.name.Equals("adfree")))
            {
                // A bought button stays in the list but cannot be clicked: collider and UI item
                // are off, the background is gray, and the purchased marker and after-buy warning
                // replace the price and before-buy warning.
                adfreeButton.GetComponent<Collider>().enabled = false;
                adfreeButton.GetComponent<tk2dUIItem>().enabled = false;
                adfreeButton.transform.Find("bg").gameObject.GetComponent<tk2dSlicedSprite>().color = Color.gray;
                adsfreePrice.SetActive(false);
                adsfreePurchased.SetActive(true);
                adfreeWarningBtn_beforeBuy.SetActive(false);
                adfreeWarningBtn_afterBuy.SetActive(true);
            }

            // Owning ad-free also stops the ad manager if it is still running.
            if (Context.AdManager.Running)
            {
                Context.AdManager.Stop();
            }
        }
        else
        {
            if(btnList.Any(b => b.name.Equals("adfree")))
            {
                // The unbought state re-enables input and restores the white background, the price
                // and the before-buy warning.
                adfreeButton.GetComponent<Collider>().enabled = true;
                adfreeButton.GetComponent<tk2dUIItem>().enabled = true;
                adfreeButton.transform.Find("bg").gameObject.GetComponent<tk2dSlicedSprite>().color = Color.white;
                adfreeButton.SetActive(true);
                adsfreePrice.SetActive(true);
                adsfreePurchased.SetActive(false);
                adfreeWarningBtn_beforeBuy.SetActive(true);
                adfreeWarningBtn_afterBuy.SetActive(false);
            }
        }
    }

    void RefreshHintLabel()
	{
		hintNumLabel.text = Wallet.GetItemCount(ItemKind.hint.ToString()).ToString();
	}
    #endregion

    public void OnLeavePopup()
    {

    }

    void OnEscape()
    {
        BMSoundHelper.Play("button_back");
        Scene.ClosePopup("StorePopup", "close");
    }

    void OnClickBtn_X()
    {
        OnEscape();
    }

    void OnClickBuyItem(tk2dUIItem _item)
    {
        BMSoundHelper.Play("button_click");
        ShopHintButton shopHintButton = _item.GetComponent<ShopHintButton>();
        // Hint buttons supply their own id, and other buttons fall back to their object name, as
        // with the adfree button.
        string itemId = shopHintButton != null ? shopHintButton.id : _item.transform.name;

        ShopItem item = Context.UncleBill.GetShopItemByID(itemId);
        Cashier.BuyItem(item, () =>
        {
            RefreshHintLabel();
            RefreshScroll();
            if (Scene.CurrentScene().name.Equals("MainScene"))
            {
                MainSceneHandler.Instance.RefreshUI();
            }
            else if (Scene.CurrentScene().name.Equals("PlayScene"))
            {
                PlaySceneHandler.Instance.playSceneUI.Refresh();
            }

            // The ad-free purchase keeps the store open and shows a notice that receives the
            // purchased marker's state, which the refresh above has already set; every other
            // purchase closes the store.
            if(itemId.Equals("adfree"))
            {
                Scene.ShowPopup("AdfreeNoticePopup", adsfreePurchased.activeSelf);
            }
            else
            {
                Scene.ClosePopup("StorePopup");
            }
        });
    }

    void OnClickRestore()
    {
        BMSoundHelper.Play("button_click");
        // Input stays locked under the Loading screen until the restore callback runs.
        Scene.Lock("Loading");
        Cashier.Restore(() =>
        {
            Scene.Unlock();
            RefreshHintLabel();
            
            // Only a restore that makes IsRich true stops the ads, hides the banner and refreshes
            // the play scene UI; the hint label is refreshed in every case.
            if(Store.UncleBill.IsRich) {
                if (Context.AdManager.Running)
                {
                    Context.AdManager.Stop();
                }
                
                if (BannerAnchor.BannerActive)
                {
                    BannerAnchor.BannerActive = false;
                }
                
                if(Scene.CurrentScene().name.Equals("PlayScene")) {
                    PlaySceneHandler.Instance.playSceneUI.Refresh();
                }
            }
        });
    }

    void OnClickReward()
    {
        BMSoundHelper.Play("button_click");
        DWATTHelper.logEvent("Reward", "Click", "StorePopup");

        // Nothing happens without an available video. On completion the player gains one hint from
        // ads and the Daily5 limit count rises. The list and label are refreshed and the store
        // closes.
        if (RewardManager.IsVideoAvailable())
        {
			RewardManager.ShowVideoAd("StorePopup", () =>
             {
				Wallet.Gain(ItemKind.hint.ToString(), 1, "ads");
				RewardManager.AddLimitCount("Daily5");
				RefreshScroll();
				RefreshHintLabel();
                Scene.ClosePopup("StorePopup");
                    
                if(Scene.CurrentScene().name.Equals("PlayScene")) {
                    // In the play scene, the SpecialLevelClear panel is shown with its reward
                    // button hidden, and dismissing it also refreshes the play scene UI.
                    SpecialLevelClear slc = PlaySceneHandler.Instance.specialLevelClear;
                    slc.ShowRewardBtn(false);
                    slc.callback = () =>
                    {
                        slc.gameObject.SetActive(false);
                        PlaySceneHandler.Instance.playSceneUI.Refresh();
                    };
                    slc.gameObject.SetActive(true);
                }
                else if(Scene.CurrentScene().name.Equals("MainScene")) {
                    // The main scene panel only hides itself when dismissed.
                    SpecialLevelClear slc = MainSceneHandler.Instance.specialLevelClear;
                    slc.ShowRewardBtn(false);
                    slc.callback = () =>
                    {
                        slc.gameObject.SetActive(false);
                    };
                    slc.gameObject.SetActive(true);
                }
		});
        }
    }

    void AddShowCount()
    {
        // Unlike RefreshAdfreeButton, this check ignores IsRich, so adfree is counted whenever the
        // wallet lacks the item.
        bool purchased = Wallet.GetItemCount(ItemKind.adfree.ToString()) > 0;
        List<string> buttonNameList = new List<string>() { "hint5", "hint20", "hint60" };
        // The zone is PlayScene only inside that scene and StorePopup everywhere else.
        string zone = Scene.CurrentScene().name.Equals("PlayScene") ? "PlayScene" : "StorePopup";
        if (!purchased)
        {
            buttonNameList.Add("adfree");
        }

        string prefsName = string.Empty;
        buttonNameList.ForEach(itemName => {
            // Keys look like hint20ShowCountAtPlayScene, and each one starts from 0 when it is
            // missing.
            prefsName = itemName + "ShowCountAt" + zone;
            int count = PlayerPrefs.GetInt(prefsName, 0);
            PlayerPrefs.SetInt(prefsName, (count + 1));
        });
        // Saving forces the incremented counters to disk right away.
        PlayerPrefs.Save();
    }

    public void ShowAdFreeNotification(tk2dUIItem item)
    {
        // The notice popup is told whether the purchased marker is currently shown.
        Scene.ShowPopup("AdfreeNoticePopup", adsfreePurchased.activeSelf);
    }
}
