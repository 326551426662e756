/*
 * Pause popup that takes no data. OnClick plays a sound per button, then closes PausePopup after
 * the switch, so every click dismisses it, including names no case matches. Resume does nothing
 * beyond that closing. Main switches to MainScene and reports an ended stage. Settings queues
 * SettingPopup, and the close button goes through OnEscape.
 */
using PriveLio.Diagnostics;
using UnityEngine;

/// <summary>
/// 플레이중 잠깐 멈춤을 가능하게 해주는 일시정지 팝업 핸들러
/// </summary>
public class PausePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    #region IPopupWnd members
    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        // nothing to do
    }

    public void OnLeavePopup()
    {
        // nothing to do
    }
    #endregion

    #region global
    private void OnEscape()
    {
        BMSoundHelper.Play("button_back");

        Scene.ClosePopup("PausePopup");
    }
    #endregion

    #region widget callbacks
    private void OnClick(tk2dUIItem item)
    {
        switch (item.gameObject.name)
        {
            case "ResumeBtn":
                { 
                    BMSoundHelper.Play("button_click");
                }
                break;
            case "MainBtn":
                {
                    BMSoundHelper.Play("button_back");
                    Scene.ChangeTo("MainScene");
                    // The stage-end report is sent with false, 1 and 0f, after the scene change is
                    // requested.
                    DWATTHelper.endStageEvent(false, 1, 0f);
                }
                break;
            case "SettingBtn":
                { 
                    BMSoundHelper.Play("popup");
                    BMSoundHelper.Play("button_click");
                    Scene.QueuePopup("SettingPopup");
                }
                break;
            case "btn_x":
                {
                    OnEscape();
                }
                break;
        }

        // This runs after every case, so each button needs no close of its own. For btn_x,
        // OnEscape has already issued a close.
        Scene.ClosePopup("PausePopup");
    }
    #endregion
}
