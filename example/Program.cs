using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>The start: loads the boot scene, runs frames, and plays one typed command a line until EOF or quit.</summary>
public static class Program
{
	public static void Main()
	{
		// The game reads its data relative to the repository root (the folder of Game.csproj).
		string dir = Directory.GetCurrentDirectory();
		while (dir != null && !File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
		Directory.SetCurrentDirectory(dir ?? Path.GetDirectoryName(Path.GetDirectoryName(Source())));
		Boot.LoadBootScene();
		Engine.Step(90);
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
