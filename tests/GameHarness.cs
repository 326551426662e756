using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("Game")]
public class GameCollection { }

/// <summary>Starts the game as the start does, with the game's static state back at its initial values.</summary>
public static class GameHarness
{
	static List<(FieldInfo field, object value)> initial;
	static string prefs;

	/// <summary>A fresh install (or, freshPrefs false, a later run keeping the last run's PlayerPrefs) booted to its first scene.</summary>
	public static void Start(bool freshPrefs = true)
	{
		Directory.SetCurrentDirectory(Root());
		if (initial == null) initial = Snapshot(); else Restore();
		string old = prefs;
		if (freshPrefs || prefs == null) prefs = Path.Combine(Path.GetTempPath(), "game-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Engine.Reset(prefs);
		if (old != null && old != prefs) File.Delete(old);
		Boot.LoadBootScene();
		for (int i = 0; i < 600 && Scene.CurrentScene() == null; i++) Engine.Step();
		Engine.Step(60);
	}

	public static string Run(params string[] commands) => string.Concat(commands.Select(Commands.Run));

	public static void Wait(float seconds) => Engine.RunSeconds(seconds);

	static string Root([CallerFilePath] string source = "")
	{
		for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
			if (File.Exists(Path.Combine(dir, "Game.csproj"))) return dir;
		return Path.GetDirectoryName(Path.GetDirectoryName(source));
	}

	/// <summary>Every static field of the game's types (the engine's own excepted: Engine.Reset renews it), after all class constructors ran.</summary>
	static List<(FieldInfo, object)> Snapshot()
	{
		Assembly game = typeof(Director).Assembly;
		var types = game.GetTypes().Where(t => !t.ContainsGenericParameters).Concat(ClosedGenerics(game)).Distinct()
			.Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine")).ToList();
		var list = new List<(FieldInfo, object)>();
		foreach (Type t in types)
		{
			try { RuntimeHelpers.RunClassConstructor(t.TypeHandle); } catch (TypeInitializationException) { continue; }
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral) list.Add((f, Copy(f.GetValue(null))));
		}
		return list;
	}

	/// <summary>Generic types of the game closed in its code (e.g. DataContainer&lt;Data.Root&gt;), found in the operands of calls and field accesses.</summary>
	static IEnumerable<Type> ClosedGenerics(Assembly game)
	{
		var found = new HashSet<Type>();
		var opcodes = new byte[] { 0x28, 0x6F, 0x73, 0x7E, 0x7F, 0x80, 0x7B, 0x7D };
		foreach (Type t in game.GetTypes())
			foreach (MethodBase m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Cast<MethodBase>().Concat(t.GetConstructors(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
			{
				byte[] il = m.GetMethodBody()?.GetILAsByteArray();
				for (int i = 1; il != null && i + 4 <= il.Length; i++)
				{
					if (Array.IndexOf(opcodes, il[i - 1]) < 0 || (il[i + 3] != 0x0A && il[i + 3] != 0x2B)) continue;
					try
					{
						Type d = m.Module.ResolveMember(BitConverter.ToInt32(il, i))?.DeclaringType;
						if (d != null && d.IsConstructedGenericType && !d.ContainsGenericParameters && d.Assembly == game) found.Add(d);
					}
					catch (Exception) { }
				}
			}
		return found;
	}

	static void Restore()
	{
		foreach (var (f, value) in initial)
		{
			object now = f.GetValue(null);
			if (!f.IsInitOnly) f.SetValue(null, Copy(value));
			else if (now is Array a) Array.Copy((Array)value, a, a.Length);
			else if (now is IDictionary d) { d.Clear(); foreach (DictionaryEntry e in (IDictionary)value) d.Add(e.Key, e.Value); }
			else if (now is IList l) { l.Clear(); foreach (object e in (IList)value) l.Add(e); }
		}
	}

	/// <summary>Arrays, lists and dictionaries are copied so later changes don't reach the snapshot; other values are kept as they are.</summary>
	static object Copy(object v)
	{
		if (v is Array a) return a.Clone();
		Type t = v?.GetType();
		if (t == null || !t.IsGenericType) return v;
		Type g = t.GetGenericTypeDefinition();
		if (g == typeof(List<>) || g == typeof(Dictionary<,>) || g == typeof(HashSet<>))
			return Activator.CreateInstance(t, v);
		return v;
	}
}
