using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Picks each date's daily levels from the data (the same ones for the same date) and keeps
/// which of them are cleared. Level numbers are 1-based.
/// </summary>
public static class DailyPuzzleLevelManager
{
	// 일요일부터 토요일까지 하루의 레벨 수.
	static readonly int[] levelNumByDayOfWeek = new int[] { 3, 1, 1, 2, 2, 3, 3 };

	public static int GetLevelNumByDayOfWeek(DayOfWeek dayOfWeek)
	{
		return levelNumByDayOfWeek[(int)dayOfWeek];
	}

	/// <summary>
	/// Square, fully filled non-art levels without walls or blocks from the packs after the tutorial,
	/// as BoardTransformater turns only flows on square boards; drawn by a generator seeded with the
	/// date, smallest first.
	/// </summary>
	public static List<Data.Level> GetList(DateTime date)
	{
		var packs = DataContainer<Data.Root>.Data.packs;
		var candidates = packs.Skip(1).SelectMany(p => p.levels).Where(l => !l.isArtLevel && l.width == l.height && l.width <= 15
			&& None(l.upWalls) && None(l.rightWalls) && None(l.blocks)
			&& l.flows != null && l.flows.Sum(f => f.Length) == l.width * l.height).ToList();
		var random = new System.Random(date.Year * 10000 + date.Month * 100 + date.Day);
		var result = new List<Data.Level>();
		int count = GetLevelNumByDayOfWeek(date.DayOfWeek);
		while (result.Count < count && candidates.Count > 0)
		{
			int i = random.Next(candidates.Count);
			result.Add(candidates[i]);
			candidates.RemoveAt(i);
		}
		return result.OrderBy(l => l.width).ToList();
	}

	static bool None(int[] cells)
	{
		return cells == null || cells.Length == 0;
	}

	static string Key(DateTime date, int levelNumber)
	{
		return "dailyPuzzleClear" + (date.Year * 10000 + date.Month * 100 + date.Day) + "_" + levelNumber;
	}

	public static bool GetIsCleared(DateTime date, int levelNumber)
	{
		return PlayerPrefs.GetInt(Key(date, levelNumber), 0) == 1;
	}

	public static void SetIsCleared(DateTime date, int levelNumber)
	{
		PlayerPrefs.SetInt(Key(date, levelNumber), 1);
		PlayerPrefs.Save();
	}
}
