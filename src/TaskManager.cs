using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions later on the engine's frame loop: after some frames, after some seconds of game
/// time, or on the next frame (work handed over from another thread).
/// </summary>
public class TaskManager : MonoBehaviour
{
	static TaskManager instance;
	static List<(Func<bool> due, Action action)> tasks = new List<(Func<bool>, Action)>();

	public static void DoNextFrame(Action action, int frames = 1)
	{
		int at = Time.frameCount + Math.Max(frames, 1);
		Add(() => Time.frameCount >= at, action);
	}

	public static void DoSecondsAfter(Action action, float seconds)
	{
		float at = Time.time + seconds;
		Add(() => Time.time >= at, action);
	}

	public static void ExecuteOnMainThread(Action action)
	{
		int at = Time.frameCount + 1;
		Add(() => Time.frameCount >= at, action);
	}

	static void Add(Func<bool> due, Action action)
	{
		lock (tasks)
		{
			if (instance == null)
			{
				// A new runner (first use, or after an engine reset): what the old one held is gone.
				tasks.Clear();
				instance = new GameObject("~TaskManager").AddComponent<TaskManager>();
			}
			tasks.Add((due, action));
		}
	}

	void Update()
	{
		List<(Func<bool> due, Action action)> ready;
		lock (tasks)
		{
			ready = tasks.FindAll(t => t.due());
			tasks.RemoveAll(t => ready.Contains(t));
		}
		foreach (var t in ready)
			t.action();
	}
}
