/*
 * Runs the settings popup: sound and notification toggles, plus theme, tutorial, store, feedback
 * and consent buttons. OnClick switches on the pressed object's name and either changes the
 * setting or opens another screen. It then always calls RefreshUI, which reads the current
 * settings back into the icon sprites, the theme decoration and the consent button. Instance
 * points at the last popup to wake.
 */
using System;
using PriveLio;
using PriveLio.Store;
using UnityEngine;
using SeltaVex;

public class SettingPopupHandler : MonoBehaviour, IPopupWnd
{
	public static SettingPopupHandler Instance;

	[SerializeField] tk2dSprite SFXSpr, BGMSpr, NotiSpr;
	[SerializeField] WakeUpPush wakeUpPush;
	[SerializeField] SceneDeco xmasDeco;
    [SerializeField] GameObject consentBtn;
	public void DoDataExchange() { }

	void Awake()
	{
		// Instance is set to this component. Awake also replaces the inspector value of xmasDeco
		// with the SceneDeco on the same object, so that component must be present.
		Instance = GetComponent<SettingPopupHandler>();
		xmasDeco = GetComponent<SceneDeco>();
	}

	public void OnEnterPopup(object param)
	{
		RefreshUI();
	}

	public void RefreshUI()
	{
		// Sprites are read back from the live settings, so a toggle in OnClick shows up through
		// the RefreshUI call after it.
		SFXSpr.spriteName = BMSoundHelper.EnableSFX ? "icn_sfx" : "icn_sfx_off";
		BGMSpr.spriteName = BMSoundHelper.EnableBGM ? "icn_sound" : "icn_sound_off";
		NotiSpr.spriteName = Player.EnableNoti ? "icn_noti" : "icon_noti_off";

		// The decoration shows unless the saved theme is the basic one (DEFAULT), as on every other screen.
		if (DataContainer<Data.Root>.Data.savedata.record.theme != THEME.DEFAULT)
			xmasDeco.Show(DataContainer<Data.Root>.Data.savedata.record.theme);
		else
			xmasDeco.Hide();

        // The consent button is shown only where PriveLio.Platform.IsEU() is true.
        consentBtn.SetActive(PriveLio.Platform.IsEU());
	}

	public void OnLeavePopup() { }

	void OnEscape()
	{
		BMSoundHelper.Play("button_back", false, 1f);
		Scene.ClosePopup("SettingPopup", "close");
	}

	void OnClick(tk2dUIItem item)
	{
		switch (item.gameObject.name)
		{
			case "SFXBtn":
				{
					BMSoundHelper.Play("button_click", false, 1f);
					BMSoundHelper.EnableSFX = !BMSoundHelper.EnableSFX;
				}
				break;
			case "BGMBtn":
				{
					BMSoundHelper.Play("button_click", false, 1f);
					BMSoundHelper.EnableBGM = !BMSoundHelper.EnableBGM;
				}
				break;
			case "NotiBtn":
				{
					BMSoundHelper.Play("button_click", false, 1f);
					Player.EnableNoti = !Player.EnableNoti;
					// Turning notifications on refreshes the wake-up push if it is already
					// registered, otherwise registers it, and then has PushManager register all;
					// turning them off unregisters both.
					if (Player.EnableNoti)
					{
						if (wakeUpPush.HasRegistered) wakeUpPush.Refresh();
						else wakeUpPush.Register();
						PushManager.RegisterAll();
					}
					else
					{
						wakeUpPush.UnRegisterAll();
						PushManager.UnRegisterAll();
					}
				}
				break;
			case "TutoBtn":
				{
					BMSoundHelper.Play("button_click", false, 1f);
					// The popup closes first. From PlayScene the stage end is logged and the last
					// level saved, then PlayScene loads again with the current scene name passed
					// along.
					Scene.ClosePopup("SettingPopup", "close");
					if (Scene.CurrentScene().name.Equals("PlayScene"))
					{
						DWATTHelper.endStageEvent(false, 1, 0f);
						PlaySceneHandler.SaveLastLevel();
					}
					Scene.ChangeTo("PlayScene", 0, 0, Scene.CurrentScene().name);
				}
				break;
			case "btn_x":
				{
					BMSoundHelper.Play("button_back", false, 1f);
					Scene.ClosePopup("SettingPopup", "close");
				}
				break;
			case "RateBtn":
				{
					BMSoundHelper.Play("button_click", false, 1f);
					UncleBill.OpenStore(null, true);
				}
				break;
			case "ContactBtn":
				{
					BMSoundHelper.Play("button_click", false, 1f);
					Share.SendFeedback();
				}
				break;
            case "PrivatePolicy":
                {
                    BMSoundHelper.Play("button_click", false, 1f);
                    BMConsent.ShowOptOutAdsSetting(null);
                }
                break;
			case "ThemeBtn":
				{
					BMSoundHelper.Play("button_click", false, 1f);
					// The theme popup opens without closing the settings popup.
					Scene.ShowPopup("ThemePopup", null, null);
				}
				break;

		}
		// Runs after every case, including the closing ones and names not listed.
		RefreshUI();
	}
}
