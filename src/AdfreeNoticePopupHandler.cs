/*
 * Shows one of two panels in the ad-free notice popup, chosen by a boolean passed on entry, and
 * closes the popup by its name.
 */
using UnityEngine;

public class AdfreeNoticePopupHandler : MonoBehaviour, IPopupWnd
{
    [SerializeField] private GameObject afterPurchase;
    [SerializeField] private GameObject beforePurchase;

    public void OnEnterPopup(object param)
    {
        // A null or non-bool param throws here.
        bool hasAdfree = (bool)param;

        afterPurchase.SetActive(hasAdfree);
        beforePurchase.SetActive(hasAdfree == false);
    }

    public void OnLeavePopup()
    {
    }

    public void DoDataExchange()
    {
    }

    public void Close(tk2dUIItem item)
    {
        Scene.ClosePopup("AdfreeNoticePopup", null);
    }
}
