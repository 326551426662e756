/*
 * Lifecycle contracts for UI handlers. Scene, popup and overlay handlers all share DoDataExchange
 * and add an enter/leave pair whose enter takes an untyped param. Separate interfaces cover
 * coroutine show/hide animations and tk2d scroll-page callbacks, and IScrollLevel adds a per-level
 * callback.
 */
using UnityEngine;
using System.Collections;

public interface IHandlerBase
{
	void DoDataExchange();
}

public interface IGameScene : IHandlerBase
{
	void OnEnterScene(object param);
	void OnLeaveScene();
}

public interface IPopupWnd : IHandlerBase
{
	void OnEnterPopup(object param);
	void OnLeavePopup();
}

public interface IUIOverlay : IHandlerBase
{
	/// <summary>
	/// The enter/leave names here are spelled "Overay", so implementers must use that exact
	/// spelling.
	/// </summary>
	void OnEnterUIOveray(object param);
	void OnLeaveUIOveray();
}

public interface IAnimationHandler
{
	IEnumerator CoShowAnimation();
	IEnumerator CoHideAnimation();
}

public interface IScrollPage
{
	void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
	void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
}

public interface IScrollLevel : IScrollPage
{
	/// <summary>
	/// Because enable is an out parameter, every implementation must assign it before returning.
	/// </summary>
	void OnUpdateLevel(tk2dUIScrollPage scrollPage, GameObject level, int pageIndex, int levelIndex, out bool enable);
}
