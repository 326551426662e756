using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The typed commands of the start: click, press, drag, release, back, wait, show, set.</summary>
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
			case "click" when w.Length >= 2: Click(window, w[1], w.Length > 2 ? w[2] : w[1]); break;
			case "press" when w.Length == 2:
				Input.SimulatePointer(Target(window, w[1]));
				Engine.Step(1);
				Input.SimulateButton(true);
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
			case "set" when w.Length >= 4: Console.Write(Inspector.Set(string.Join(" ", w.Skip(1)))); break;
			case "show":
				Console.Write(Engine.Describe(window));
				if (window != null && window != Scene.CurrentScene()) Console.WriteLine("(a popup over " + Scene.CurrentScene()?.name + ")");
				break;
			default:
				Console.WriteLine("Error: unknown command '" + string.Join(" ", w) + "' (click <Method> [<item>], press <object>, drag <object>..., release, back, wait <seconds>, show, set <object> <field> <value>)");
				break;
		}
	}

	/// <summary>A button press as tk2d sends it: Method with the item's tk2dUIItem, to the window (else to the item or the nearest of its parents having Method).</summary>
	static void Click(GameObject window, string method, string itemName)
	{
		if (window == null) { Console.WriteLine("Error: no window is open"); return; }
		GameObject item = Engine.Find(window, itemName);
		bool made = item == null;
		// A button whose collider is off can't be pressed.
		if (!made && item.GetComponents<Collider>().Any(c => !c.enabled)) { Console.WriteLine(itemName + " can't be pressed now"); return; }
		if (made) item = new GameObject(itemName);
		tk2dUIItem uiItem = item.GetComponent<tk2dUIItem>() ?? item.AddComponent<tk2dUIItem>();
		GameObject target = window;
		for (Transform t = made ? null : item.transform; !Receives(target, method) && t != null; t = t.parent) target = t.gameObject;
		if (Receives(target, method)) target.SendMessage(method, uiItem);
		else Console.WriteLine("Error: nothing in " + window.name + " takes " + method);
		if (made) UnityEngine.Object.Destroy(item);
		Engine.Step(Settle);
	}

	static bool Receives(GameObject go, string method) =>
		go.GetComponents<MonoBehaviour>().Any(mb => mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => m.Name == method));

	/// <summary>An object named as show prints it (name#k: the k-th), under the front window, else in the current scene.</summary>
	static GameObject Target(GameObject window, string name)
	{
		GameObject go = Engine.Find(window, name) ?? Engine.Find(Scene.CurrentScene(), name);
		if (go == null) Console.WriteLine("Error: no object named " + name);
		return go;
	}
}
