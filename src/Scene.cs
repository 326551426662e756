using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The maker's scene manager: one scene at a time, popups stacked over it, a popup queue and the
/// back key. Scenes and popups are loaded by name; a scene change is synchronous.
/// </summary>
public static class Scene
{
	public static bool EnableAndroidEscapeEvent;
	public static string TransitionName;
	public static float SceneChangeTime;

	static GameObject current;
	static List<Window> popups = new List<Window>();
	static List<Window> queue = new List<Window>();
	static GameObject lockScreen;
	static string lockName;
	static GameObject runner;

	/// <summary>Leaves the current scene and its popups, then enters the named one.</summary>
	public static void ChangeTo(string name, params object[] args)
	{
		EnsureRunner();
		object param = args == null || args.Length == 0 ? null : args.Length == 1 ? args[0] : args;
		queue.Clear();
		while (popups.Count > 0)
		{
			Window p = popups[popups.Count - 1];
			popups.RemoveAt(popups.Count - 1);
			LeavePopup(p.go);
			Remove(p.go);
		}
		IGameScene leaving = Handler<IGameScene>(current);
		if (leaving != null)
			leaving.OnLeaveScene();
		// The old scene is gone before the new one wakes, as when a scene is loaded over it.
		UnityEngine.Object.DestroyImmediate(current);
		current = Create(name);
		IGameScene entering = Handler<IGameScene>(current);
		if (entering != null)
			entering.OnEnterScene(param);
	}

	public static void ShowPopup(string name, object param = null, Action<object> onClose = null)
	{
		EnsureRunner();
		GameObject go = Create(name);
		popups.Add(new Window { name = name, go = go, onClose = onClose });
		IPopupWnd wnd = Handler<IPopupWnd>(go);
		if (wnd != null)
			wnd.OnEnterPopup(param);
	}

	/// <summary>Shows the popup at once when none is open, else when the front one closes.</summary>
	public static void QueuePopup(string name, object param = null, Action<object> onClose = null)
	{
		EnsureRunner();
		if (popups.Count == 0)
			ShowPopup(name, param, onClose);
		else
			queue.Add(new Window { name = name, param = param, onClose = onClose });
	}

	/// <summary>Closes the top popup of that name, hands result to its callback, then opens the next queued one.</summary>
	public static void ClosePopup(string name, object result = null)
	{
		int i = popups.FindLastIndex(p => p.name == name);
		if (i < 0)
			return;
		Window popup = popups[i];
		popups.RemoveAt(i);
		LeavePopup(popup.go);
		Remove(popup.go);
		if (popup.onClose != null)
			popup.onClose(result);
		if (queue.Count > 0)
		{
			Window next = queue[0];
			queue.RemoveAt(0);
			ShowPopup(next.name, next.param, next.onClose);
		}
	}

	public static GameObject CurrentScene()
	{
		return current;
	}

	/// <summary>The top popup's object, else the current scene's.</summary>
	public static GameObject FrontWindow()
	{
		return popups.Count > 0 ? popups[popups.Count - 1].go : current;
	}

	/// <summary>Shows the lock screen of that name; the back key is ignored until Unlock.</summary>
	public static void Lock(string name)
	{
		Unlock();
		lockName = name;
		lockScreen = Create(name);
	}

	public static void Unlock()
	{
		if (lockScreen != null)
			UnityEngine.Object.Destroy(lockScreen);
		lockScreen = null;
		lockName = null;
	}

	/// <summary>A popup on screen (name, go) or queued (name, param), with its callback.</summary>
	class Window
	{
		public string name;
		public GameObject go;
		public object param;
		public Action<object> onClose;
	}

	/// <summary>Sends OnEscape to the front window when the back key went down this frame.</summary>
	class Runner : MonoBehaviour
	{
		void Update()
		{
			if (EnableAndroidEscapeEvent && lockName == null && Input.GetKeyDown(KeyCode.Escape) && FrontWindow() != null)
				FrontWindow().SendMessage("OnEscape");
		}
	}

	/// <summary>Creates the hidden object that watches the back key and drives the input hub (again after an engine reset).</summary>
	static void EnsureRunner()
	{
		if (runner != null)
			return;
		current = null;
		popups.Clear();
		queue.Clear();
		lockScreen = null;
		lockName = null;
		runner = new GameObject("~SceneRunner");
		runner.AddComponent<Runner>();
		runner.AddComponent<InputManagerWithStylusPen>();
	}

	static GameObject Create(string name)
	{
		GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(name));
		go.name = name;
		go.SetActive(true);
		return go;
	}

	static void Remove(GameObject go)
	{
		if (go == null)
			return;
		go.SetActive(false);
		UnityEngine.Object.Destroy(go);
	}

	static void LeavePopup(GameObject go)
	{
		IPopupWnd wnd = Handler<IPopupWnd>(go);
		if (wnd != null)
			wnd.OnLeavePopup();
	}

	static T Handler<T>(GameObject go) where T : class
	{
		if (go == null)
			return null;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			if (mb is T)
				return mb as T;
		return null;
	}
}
