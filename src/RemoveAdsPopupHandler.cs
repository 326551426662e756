/*
 * Sells the ad-free item. BuyAdfree looks up the "adfree" shop item and hands it to Cashier with a
 * callback. The callback hides adfreeObj, stops the ad manager, clears the banner flag and
 * refreshes the main scene UI. It then shows AdfreeNoticePopup, and this popup closes only from
 * that notice's callback. The info button shows the same notice without a callback, so this popup
 * stays open.
 */
using PriveLio;
using PriveLio.Diagnostics;
using UnityEngine;

public class RemoveAdsPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    public Transform contents;
    public GameObject adfreeObj;

    void Start()
    {
    }

    public void OnEnterPopup(object param)
    {
    }

    public void OnLeavePopup()
    {
    }

    #region IPopupWnd members
    public void DoDataExchange()
    {
    }
    #endregion

    void Update()
    {
    }

    private void OnClick(tk2dUIItem item)
    {
        switch (item.gameObject.name)
        {
            case "btn_x":
                BMSoundHelper.Play("button_back");
                Scene.ClosePopup("RemoveAdsPopup", string.Empty); 
                break;
            case "btn_getadfree":
                BMSoundHelper.Play("button_click");
                BuyAdfree();
                break;
            case "btn_adfreeInfo":
                BMSoundHelper.Play("button_click");
                Scene.ShowPopup("AdfreeNoticePopup", false, null);
                break;
        }
    }

    void BuyAdfree()
    {
        ShopItem shopItem = Context.UncleBill.GetShopItemByID("adfree");
        Cashier.BuyItem(shopItem, delegate
            {
                adfreeObj.SetActive(false);
                Context.AdManager.Stop();

                // The flag is set to false only when it is currently true.
                if (BannerAnchor.BannerActive)
                {
                    BannerAnchor.BannerActive = false;
                }

                MainSceneHandler.Instance.RefreshUI();

                // The close waits in the notice's callback, so the notice is shown first and this
                // popup is closed afterwards.
                Scene.ShowPopup("AdfreeNoticePopup", false, delegate (object onDone)
                {
                    Scene.ClosePopup("RemoveAdsPopup", string.Empty);
                });
            });
    }
}
