using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Board geometry for Logic and Pipe: cell index = x + y * Board.maxX, y grows downward (UP is
/// index - maxX).
/// </summary>
public static class TileUtil
{
	/// <summary>The puzzle tile with that cell index, null for a block or a cell off the board.</summary>
	public static Tile GetTile(int index)
	{
		return Board.tileList.Find(t => t.index == index);
	}

	/// <summary>Direction of the step from one cell to a neighbouring cell.</summary>
	public static DIR GetDir(int from, int to)
	{
		int d = to - from;
		if (d == 1) return DIR.RIGHT;
		if (d == -1) return DIR.LEFT;
		if (d == Board.maxX) return DIR.DOWN;
		if (d == -Board.maxX) return DIR.UP;
		return DIR.NULL;
	}

	/// <summary>True when a line heading prevDir turns to its left into nextDir (screen y up).</summary>
	public static bool IsLeftHand(DIR prevDir, DIR nextDir)
	{
		Vector2 a = ToVector(prevDir), b = ToVector(nextDir);
		return a.x * b.y - a.y * b.x > 0;
	}

	static Vector2 ToVector(DIR dir)
	{
		switch (dir)
		{
			case DIR.UP: return new Vector2(0, 1);
			case DIR.DOWN: return new Vector2(0, -1);
			case DIR.LEFT: return new Vector2(-1, 0);
			case DIR.RIGHT: return new Vector2(1, 0);
			default: return Vector2.zero;
		}
	}

	/// <summary>
	/// One step from thisT toward targetT along the axis with the longer distance; when a wall or a
	/// block stops that step, along the other axis if the target lies that way too.
	/// </summary>
	public static Tile GetSmartNextTile(Tile thisT, Tile targetT)
	{
		Tile main = GetNextNearTile(thisT, targetT);
		if (main != null && !BlockedByWall(thisT, main)) return main;
		Tile other = GetNextnearTileFromAnotherAxis(thisT, targetT);
		return other != null && !BlockedByWall(thisT, other) ? other : main;
	}

	/// <summary>One step toward targetT along the axis with the longer distance (x on a tie).</summary>
	public static Tile GetNextNearTile(Tile thisT, Tile targetT)
	{
		return Step(thisT, targetT, LongAxisIsX(thisT, targetT));
	}

	/// <summary>One step toward targetT along the shorter axis; null when the target is in line.</summary>
	public static Tile GetNextnearTileFromAnotherAxis(Tile thisT, Tile targetT)
	{
		return Step(thisT, targetT, !LongAxisIsX(thisT, targetT));
	}

	static bool LongAxisIsX(Tile a, Tile b)
	{
		int w = Board.maxX;
		return Mathf.Abs(b.index % w - a.index % w) >= Mathf.Abs(b.index / w - a.index / w);
	}

	static Tile Step(Tile thisT, Tile targetT, bool alongX)
	{
		if (thisT == null || targetT == null) return null;
		int w = Board.maxX;
		int d = alongX ? targetT.index % w - thisT.index % w : targetT.index / w - thisT.index / w;
		if (d == 0) return null;
		return thisT.GetNear(alongX ? (d > 0 ? DIR.RIGHT : DIR.LEFT) : (d > 0 ? DIR.DOWN : DIR.UP));
	}

	/// <summary>True when a wall stands on the side between two neighbouring tiles.</summary>
	public static bool BlockedByWall(Tile a, Tile b)
	{
		if (a == null || b == null) return false;
		switch (GetDir(a.index, b.index))
		{
			case DIR.RIGHT: return a.hasRightWall;
			case DIR.LEFT: return b.hasRightWall;
			case DIR.UP: return a.hasUpWall;
			case DIR.DOWN: return b.hasUpWall;
			default: return false;
		}
	}

	/// <summary>Every cell of a stored flow: straight runs between listed cells are filled in.</summary>
	public static List<byte> GetFullFlow(byte[] flow)
	{
		List<byte> full = new List<byte>();
		int w = Board.maxX;
		for (int i = 0; i < flow.Length; i++)
		{
			if (i > 0)
			{
				int from = flow[i - 1], to = flow[i];
				int step = from == to ? 0 : from / w == to / w ? (to > from ? 1 : -1) : from % w == to % w ? (to > from ? w : -w) : 0;
				if (step != 0)
					for (int c = from + step; c != to; c += step)
						full.Add((byte)c);
			}
			full.Add(flow[i]);
		}
		return full;
	}

	public static List<List<Tile>> CopyPipeLines(List<List<Tile>> pipeLines)
	{
		return pipeLines.ConvertAll(line => new List<Tile>(line));
	}

	/// <summary>Same tiles, in any order.</summary>
	public static bool IsSameTileList(List<Tile> a, List<Tile> b)
	{
		return a != null && a.IsSameList(b);
	}

	/// <summary>True for two cells side by side or one above the other.</summary>
	public static bool IsNearBy(int a, int b)
	{
		return GetDir(a, b) != DIR.NULL && (a / Board.maxX == b / Board.maxX || a % Board.maxX == b % Board.maxX);
	}
}
