/*
 * Builds one page object for each PAGE_MODE value and fills it with pooled pack buttons, one for
 * each live pack whose packCategory equals that mode's name, stacked 2 units apart. It then shows
 * the page of the pack passed in. Tabs switch the page, and a pack button opens LevelScene for the
 * pack with that num.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// PackageScene: a page of pack buttons per PAGE_MODE; param = the pack whose page opens first.
/// </summary>
public class PackageSceneHandler : MonoBehaviour, IGameScene
{
	private GameObject[] pages;

	public void OnEnterScene(object param)
	{
		Data.Package pack = param as Data.Package;
		Data.Package[] packs = DataContainer<Data.Root>.Data.packs;
		PAGE_MODE[] modes = (PAGE_MODE[])Enum.GetValues(typeof(PAGE_MODE));
		// pages is indexed by each mode's integer value, so the enum values need to run from 0 to
		// Length - 1.
		pages = new GameObject[modes.Length];
		foreach (PAGE_MODE mode in modes)
		{
			GameObject page = new GameObject(mode + "Page");
			page.transform.SetParent(transform, false);
			pages[(int)mode] = page;
			int count = packs.Count(p => p.onLive && p.packCategory.Equals(mode.ToString()));
			for (int i = 0; i < count; i++)
			{
				GameObject go = BMPool.GetItem("packageButton", page.transform);
				go.transform.localPosition = new Vector3(0f, -2f * i, 0f);
				// A button gets only its position within its mode, not a pack; the third live
				// BONUS pack gets i = 2 and sits at y = -4.
				go.GetComponent<PackageButton>().Init(i, OnClickPack, mode);
			}
		}
		// A null param, or a category that is not a PAGE_MODE name, falls back to BASIC.
		ShowPage(pack != null && Enum.IsDefined(typeof(PAGE_MODE), pack.packCategory) ? (PAGE_MODE)Enum.Parse(typeof(PAGE_MODE), pack.packCategory) : PAGE_MODE.BASIC);
	}

	public void OnLeaveScene() { }

	public void DoDataExchange() { }

	private void ShowPage(PAGE_MODE mode)
	{
		for (int i = 0; i < pages.Length; i++) pages[i].SetActive(i == (int)mode);
	}

	private void OnClickPack(int packNum)
	{
		Scene.ChangeTo("LevelScene", DataContainer<Data.Root>.Data.packs.First(p => p.num == packNum), "PackageScene");
	}

	/// <summary>
	/// Page tabs are named after a PAGE_MODE ("BASIC", "BONUS", "PREMIUM"); btn_back goes to the main screen.
	/// </summary>
	private void OnClick(tk2dUIItem item)
	{
		PAGE_MODE mode;
		// Only tabs named after a PAGE_MODE switch pages; any other name except btn_back does
		// nothing.
		if (Enum.TryParse(item.gameObject.name, out mode))
		{
			BMSoundHelper.Play("button_click");
			ShowPage(mode);
		}
		else if (item.gameObject.name == "btn_back") OnEscape();
	}

	private void OnEscape()
	{
		BMSoundHelper.Play("button_back");
		Scene.ChangeTo("MainScene");
	}
}
