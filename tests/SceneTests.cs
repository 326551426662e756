/*
 * Exercises Scene without booting the game. The constructor resets the engine with a new prefs
 * file and clears the probe statics, and xUnit builds a new instance for each test, so each starts
 * from that state. The Probe classes at the end act as one scene and two popups and record in
 * static fields what Scene calls on them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Scene's rules the game rests on: params, popup queue, close results, back key.</summary>
[Collection("Game")]
public class SceneTests
{
	public SceneTests()
	{
		Engine.Reset(Path.Combine(Path.GetTempPath(), "scenetests-" + Guid.NewGuid() + ".txt"));
		// Turned on so the back key is delivered in BackKeySendsOnEscapeToFrontWindow.
		Scene.EnableAndroidEscapeEvent = true;
		ProbeSceneHandler.Param = null;
		ProbeSceneHandler.Left = ProbeSceneHandler.Escapes = 0;
	}

	[Fact]
	public void ChangeToHandsParamsOver()
	{
		Scene.ChangeTo("ProbeScene");
		Assert.Null(ProbeSceneHandler.Param);
		Assert.Equal("ProbeScene", Scene.CurrentScene().name);
		Scene.ChangeTo("ProbeScene", "x");
		Assert.Equal("x", ProbeSceneHandler.Param);
		// Changing to the same scene leaves the current one first, so Left counts one.
		Assert.Equal(1, ProbeSceneHandler.Left);
		Scene.ChangeTo("ProbeScene", 1, 2, "a");
		// Several params arrive packed as one object array.
		Assert.Equal(new object[] { 1, 2, "a" }, (object[])ProbeSceneHandler.Param);
		object[] args = { 3, "b" };
		Scene.ChangeTo("ProbeScene", args);
		// An array passed straight to the params parameter is that parameter, so the scene gets
		// the same array.
		Assert.Same(args, ProbeSceneHandler.Param);
		// A bare null is taken as the params array itself and arrives as null.
		Scene.ChangeTo("ProbeScene", null);
		Assert.Null(ProbeSceneHandler.Param);
	}

	[Fact]
	public void QueuedPopupOpensWhenFrontCloses()
	{
		Scene.ChangeTo("ProbeScene");
		object result = null;
		Scene.ShowPopup("ProbePopup", "p1", r => result = r);
		// Queued, not shown: it opens only once the popup in front closes.
		Scene.QueuePopup("ProbeNextPopup", "p2");
		Assert.Equal("ProbePopup", Scene.FrontWindow().name);
		Scene.ClosePopup("ProbePopup", "ok");
		// Closing hands its result to the callback given to ShowPopup.
		Assert.Equal("ok", result);
		Assert.Equal("ProbeNextPopup", Scene.FrontWindow().name);
		Assert.Equal("p2", Scene.FrontWindow().GetComponent<ProbeNextPopupHandler>().param);
		Scene.ClosePopup("ProbeNextPopup");
		Assert.Equal("ProbeScene", Scene.FrontWindow().name);
	}

	[Fact]
	public void BackKeySendsOnEscapeToFrontWindow()
	{
		Scene.ChangeTo("ProbeScene");
		object result = null;
		Scene.ShowPopup("ProbePopup", null, r => result = r);
		Input.SimulateKeyDown(KeyCode.Escape);
		Engine.Step(2);
		// The first escape goes to the popup in front, whose OnEscape closes it with "escape"; the
		// scene behind gets nothing.
		Assert.Equal("escape", result);
		Assert.Equal(0, ProbeSceneHandler.Escapes);
		Input.SimulateKeyDown(KeyCode.Escape);
		Engine.Step(2);
		// With the popup gone, the next escape reaches the scene.
		Assert.Equal(1, ProbeSceneHandler.Escapes);
	}

	[Fact]
	public void PointerReachesInputHub()
	{
		Scene.ChangeTo("ProbeScene");
		var log = new List<string>();
		Action down = () => log.Add("down"), drag = () => log.Add("drag"), press = () => log.Add("press"), up = () => log.Add("up");
		InputManagerWithStylusPen.onMouseDown += down;
		InputManagerWithStylusPen.onMouseDrag += drag;
		InputManagerWithStylusPen.onMousePress += press;
		InputManagerWithStylusPen.onMouseUp += up;
		var a = new GameObject("a");
		var b = new GameObject("b");
		// b sits apart from a, so moving the pointer from one to the other counts as movement.
		b.transform.localPosition = new Vector3(1, 0, 0);
		Input.SimulatePointer(a);
		Input.SimulateButton(true);
		Engine.Step();
		Engine.Step();
		Input.SimulatePointer(b);
		Engine.Step();
		Input.SimulateButton(false);
		Engine.Step();
		// Handlers come off before the assert, so a failure leaves none attached to the static
		// events for later tests.
		InputManagerWithStylusPen.onMouseDown -= down;
		InputManagerWithStylusPen.onMouseDrag -= drag;
		InputManagerWithStylusPen.onMousePress -= press;
		InputManagerWithStylusPen.onMouseUp -= up;
		// Every frame with the button held sends press; the first also sends down, the one after
		// the move also sends drag, and the release frame sends only up.
		Assert.Equal("down press press drag press up", string.Join(" ", log));
	}
}

public class ProbeSceneHandler : MonoBehaviour, IGameScene
{
	public static object Param;
	public static int Left, Escapes;
	public void DoDataExchange() { }
	public void OnEnterScene(object param) { Param = param; }
	public void OnLeaveScene() { Left++; }
	/// <summary>
	/// Not part of IGameScene; Scene reaches it by its name.
	/// </summary>
	void OnEscape() { Escapes++; }
}

public class ProbePopupHandler : MonoBehaviour, IPopupWnd
{
	public void DoDataExchange() { }
	public void OnEnterPopup(object param) { }
	public void OnLeavePopup() { }
	/// <summary>
	/// Closes itself with "escape", the result the test's callback receives.
	/// </summary>
	void OnEscape() { Scene.ClosePopup("ProbePopup", "escape"); }
}

public class ProbeNextPopupHandler : MonoBehaviour, IPopupWnd
{
	public object param;
	public void DoDataExchange() { }
	public void OnEnterPopup(object param) { this.param = param; }
	public void OnLeavePopup() { }
}
