using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>The start: loads the boot scene (then the tool scene named on the command line), runs frames, and plays one typed command a line until EOF or quit.</summary>
public static class Program
{
	/// <summary>The makers' tool scenes, which Unity opens as scenes of their own (no button of the game leads there).</summary>
	static readonly string[] ToolScenes = { "EditorScene" };

	public static void Main(string[] args)
	{
		// The game reads its data relative to the repository root (the folder of Game.csproj).
		string dir = Directory.GetCurrentDirectory();
		while (dir != null && !File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
		Directory.SetCurrentDirectory(dir ?? Path.GetDirectoryName(Path.GetDirectoryName(Source())));
		Boot.LoadBootScene();
		Engine.Step(90);
		if (args.Length > 0 && Array.IndexOf(ToolScenes, args[0]) < 0) Console.WriteLine("Error: only a makers' tool scene opens from the command line (" + string.Join(", ", ToolScenes) + ")");
		else if (args.Length > 0)
		{
			Scene.ChangeTo(args[0], null);
			Engine.Step(90);
		}
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.Write(Commands.Run(line));
		}
		Application.Quit();
	}

	static string Source([CallerFilePath] string path = "") => path;
}
