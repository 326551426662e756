using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The typed commands of the start: click, press, tap, drag, release, back, wait, show, and the inspector's set and call.</summary>
public static class Commands
{
	/// <summary>Frames run after an action so the game settles (a scene change takes a second).</summary>
	const int Settle = 90;

	/// <summary>Runs one command line and returns what it (and the game meanwhile) printed.</summary>
	public static string Run(string line)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { Execute(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
		catch (Exception e) { Console.WriteLine("Error: " + e.Message); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	static void Execute(string[] w)
	{
		if (w.Length == 0) return;
		GameObject window = Scene.FrontWindow();
		switch (w[0])
		{
			case "click" when w.Length >= 2: Click(window, w[1], w.Length > 2 ? w[2] : null); break;
			case "press" when w.Length == 2:
				Press(window, w[1]);
				break;
			case "tap" when w.Length == 2:
				// Down and up within a few frames, as a finger taps: two taps make a double tap.
				Press(window, w[1]);
				Input.SimulateButton(false);
				Engine.Step(2);
				break;
			case "drag" when w.Length >= 2:
				foreach (string name in w.Skip(1)) { Input.SimulatePointer(Target(window, name)); Engine.Step(2); }
				break;
			case "release":
				Input.SimulateButton(false);
				Engine.Step(Settle);
				break;
			case "back":
				Input.SimulateKeyDown(KeyCode.Escape);
				Engine.Step(Settle);
				break;
			case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s):
				Engine.RunSeconds(s);
				break;
			case "set" when !InEditor():
			case "call" when !InEditor():
				Console.WriteLine("Error: " + w[0] + " is the makers' inspector: it acts in EditorScene only");
				break;
			case "set" when w.Length >= 4: Console.Write(Inspector.Set(string.Join(" ", w.Skip(1)))); break;
			case "call" when w.Length == 3: Console.Write(Inspector.Call(w[1], w[2])); break;
			case "show":
				Console.Write(Engine.Describe(window));
				if (window != null && window != Scene.CurrentScene()) Console.WriteLine("(a popup over " + Scene.CurrentScene()?.name + ")");
				else if (Promotion() != null) Console.Write("(the cross promotion over it)\n" + Engine.Describe(Promotion()));
				break;
			default:
				Console.WriteLine("Error: unknown command '" + string.Join(" ", w) + "' (click <Method> [<item>], press <object>, tap <object>, drag <object>..., release, back, wait <seconds>, show; in EditorScene: set <object> <field> <value>, call <object> <method>)");
				break;
		}
	}

	static bool InEditor() => Scene.CurrentScene() != null && Scene.CurrentScene().name == "EditorScene";

	static void Press(GameObject window, string name)
	{
		Input.SimulatePointer(Target(window, name));
		Engine.Step(1);
		Input.SimulateButton(true);
		Engine.Step(2);
	}

	/// <summary>
	/// A button press as tk2d sends it: Method with a tk2dUIItem named as pressed (the item, else the method's name), to the window,
	/// else to the pressed object or the nearest of its parents having Method. The pressed object is the window's object of the
	/// item's name (no item: the method's name less OnClick), else of that name with Btn, Button or Object after it (case ignored);
	/// a hidden one, or one whose collider is off, can't be pressed. An item name#k hands on the k-th object of that name itself.
	/// A name the window holds no object of is pressed as given.
	/// </summary>
	static void Click(GameObject window, string method, string item)
	{
		if (window == null) { Console.WriteLine("Error: no window is open"); return; }
		string itemName = item ?? method;
		string name = item ?? (method.StartsWith("OnClick") && method.Length > 7 ? method.Substring(7) : method);
		GameObject[] named = Named(window, name);
		GameObject button = named.FirstOrDefault(g => g.activeInHierarchy && g.GetComponents<Collider>().All(c => c.enabled));
		if (named.Length > 0 && button == null) { Console.WriteLine(name + " can't be pressed now"); return; }
		bool made = button == null || button.name != itemName && !name.Contains('#');
		GameObject pressed = made ? new GameObject(itemName) : button;
		tk2dUIItem uiItem = pressed.GetComponent<tk2dUIItem>() ?? pressed.AddComponent<tk2dUIItem>();
		GameObject target = window;
		for (Transform t = button == null ? null : button.transform; !Receives(target, method) && t != null; t = t.parent) target = t.gameObject;
		if (Receives(target, method)) target.SendMessage(method, uiItem);
		else Console.WriteLine("Error: nothing in " + window.name + " takes " + method);
		if (made) UnityEngine.Object.Destroy(pressed);
		Engine.Step(Settle);
	}

	/// <summary>The window's objects, hidden ones too, of that name, else of that name and Btn, Button or Object (name#k: the k-th shown).</summary>
	static GameObject[] Named(GameObject window, string name)
	{
		if (name.Contains('#')) return Engine.Find(window, name) is GameObject found ? new[] { found } : new GameObject[0];
		GameObject[] all = window.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
		return new[] { "", "Btn", "Button", "Object" }
			.Select(suffix => all.Where(g => string.Equals(g.name, name + suffix, StringComparison.OrdinalIgnoreCase)).ToArray())
			.FirstOrDefault(list => list.Length > 0) ?? new GameObject[0];
	}

	static bool Receives(GameObject go, string method) =>
		go.GetComponents<MonoBehaviour>().Any(mb => mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => m.Name == method));

	/// <summary>An object named as show prints it (name#k: the k-th), under the front window, else in the current scene or the cross promotion over it.</summary>
	static GameObject Target(GameObject window, string name)
	{
		GameObject go = Engine.Find(window, name) ?? Engine.Find(Scene.CurrentScene(), name) ?? Engine.Find(Promotion(), name);
		if (go == null) Console.WriteLine("Error: no object named " + name);
		return go;
	}

	/// <summary>The boot scene's cross promotion frame while it shows a tile over the scene.</summary>
	static GameObject Promotion()
	{
		CrossPromotionManager manager = CrossPromotionManager.Instance;
		if (manager == null || manager.state != CP_State.SHOW) return null;
		CrossPromotionFrame frame = manager.GetComponentInChildren<CrossPromotionFrame>();
		return frame == null ? null : frame.gameObject;
	}
}
