/*
 * Theme picker popup. On entry, and after every change, one checkmark per theme is shown or hidden
 * by comparing against the theme in the saved record. A click on a button whose name contains
 * "btn," reads a theme index from the name, stores it in save data, saves, and refreshes whichever
 * of the main or play scene is current, then the settings popup and this popup.
 */
using UnityEngine;
using System;

public class ThemePopupHandler : MonoBehaviour, IPopupWnd
{
	[SerializeField]
	private GameObject CheckBasic;
	[SerializeField]
	private GameObject CheckXmas;
	[SerializeField]
	private GameObject CheckEaster;
	[SerializeField]
	private GameObject CheckSummer;
	[SerializeField]
	private GameObject CheckValentine;
	[SerializeField]
	private GameObject CheckHalloween;
	[SerializeField]
	private GameObject CheckNewyear;

	#region IHandlerBase implement
	public void DoDataExchange()
	{

	}
	#endregion

	#region IPopupWnd implement
	public void OnEnterPopup(object param) 
	{
		RefreshUI();
	}

	public void OnLeavePopup()
	{
		
	}

	public void OnEscape() 
	{
		BMSoundHelper.Play("button_back");
		Scene.ClosePopup("ThemePopup");
	}
	#endregion

	private void RefreshUI() 
	{
		CheckBasic.SetActive(IsTheme(THEME.BASIC));
		CheckXmas.SetActive(IsTheme(THEME.XMAS));
		CheckEaster.SetActive(IsTheme(THEME.EASTER));
		CheckSummer.SetActive(IsTheme(THEME.SUMMER));
		CheckValentine.SetActive(IsTheme(THEME.VALENTINES));
		CheckHalloween.SetActive(IsTheme(THEME.HALLOWEEN));
		CheckNewyear.SetActive(IsTheme(THEME.NEWYEAR));
	}

	private bool IsTheme(THEME theme)
	{
		// Reads the live save record, so the checkmarks always match what was last stored.
		return DataContainer<Data.Root>.Data.savedata.record.theme == theme;
	}

	#region UIEvent
	/// <summary>
	/// tk2dUIItem Click 이벤트
	/// </summary>
	void OnClick(tk2dUIItem item)
	{
		string itemName = item.gameObject.name;

		if(itemName == "btn_x")
		{
			OnEscape();
			return;
		}

		// Names are comma-separated and the third token is the theme index, e.g. "btn,theme,3"
		// gives (THEME)3. A name with fewer than three tokens, or a non-numeric third token, makes
		// this code throw.
		if(itemName.Contains("btn,"))
		{
			string[] nameTokens = itemName.Split(',');

			BMSoundHelper.Play("button_click");

			var index = int.Parse(nameTokens[2]);
			var curTheme = (THEME)index;

			// Picking the current theme again skips the save and every refresh.
			if(curTheme == DataContainer<Data.Root>.Data.savedata.record.theme)
				return;

			DataContainer<Data.Root>.Data.savedata.record.theme = curTheme;
			DataContainer<Data.Root>.Data.savedata.SaveContext();

			// Only these two scenes get a refresh; in any other scene only the settings popup and
			// this popup are updated.
			if(Scene.CurrentScene().name.Equals("MainScene"))
			{
				MainSceneHandler.Instance.RefreshUI();
			}
			else if(Scene.CurrentScene().name.Equals("PlayScene"))
			{
				PlaySceneHandler.Instance.playSceneUI.Refresh();
				PlaySceneHandler.Instance.InvalidateTheme();
			}

			SettingPopupHandler.Instance.RefreshUI();
			RefreshUI();
		}
		return;
	}
	#endregion
}
