/*
 * Shows that a pack has been opened and offers to play it. OnEnterPopup takes the Package itself
 * as its parameter and builds the message from it. The go button closes the popup with "go" and
 * switches to PlayScene. The close button and escape both close with "x".
 */
using PriveLio.Diagnostics;
using Data;
using UnityEngine;

/// <summary>
/// 팩 오픈 플레이 제안 팝업 핸들러
/// </summary>
public class PackageOpenPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField]
    private tk2dTextMesh contents;

    /// <summary>
    /// 어떤 팩인가
    /// </summary>
    private Package pack;

    #region IPopupWnd members
    public void DoDataExchange()
    {
    }

    /// <summary>
    /// param : 어떤 팩인가
    /// </summary>
    public void OnEnterPopup(object param)
    {
        Debugger.Assert(param != null, "param cannot be null!");

        // The parameter must be the Package itself, not an array. A pack with unlockLevelNumber 30
        // and title "Forest" shows "You Collected 30 stars!", then a line break, then "now enjoy
        // the Forest package!".
        this.pack = (Package)(param);
        this.contents.text = "You Collected " + pack.unlockLevelNumber + " stars!\nnow enjoy the " + pack.title + " package!";
    }

    public void OnLeavePopup()
    {
        // nothing to do
    }
    #endregion

    #region global
    /// <summary>
    /// xbtn과 같다
    /// </summary>
    private void OnEscape()
    {
        BMSoundHelper.Play("button_back");
        Scene.ClosePopup("PackageOpenPopup", "x");
    }
    #endregion

    #region widget callbacks
    private void OnClick(tk2dUIItem item)
    {
        switch (item.gameObject.name)
        {
            case "btn_x":
                BMSoundHelper.Play("button_click");
                Scene.ClosePopup("PackageOpenPopup", "x");
                break;
            case "GoBtn":
                BMSoundHelper.Play("button_click");
                Scene.ClosePopup("PackageOpenPopup", "go");
                // The scene arguments are the pack number, 0 and the "PlayScene" string, passed in
                // that order.
                Scene.ChangeTo("PlayScene", new object[] { this.pack.num, 0, "PlayScene" });
                break;
        }
    }
    #endregion
}
