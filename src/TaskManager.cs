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
	static List<Task> tasks = new List<Task>();

	/// <summary>An action and the test that says it is due.</summary>
	class Task
	{
		public Func<bool> due;
		public Action action;
	}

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
			tasks.Add(new Task { due = due, action = action });
		}
	}

	void Update()
	{
		List<Task> ready;
		lock (tasks)
		{
			ready = tasks.FindAll(t => t.due());
			tasks.RemoveAll(t => ready.Contains(t));
		}
		foreach (Task t in ready)
			t.action();
	}
}
