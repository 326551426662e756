using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out a level's tiles from the "tile" pool: holes, walls and blocks; tileList holds the tiles the
/// puzzle covers (every cell but the blocks).
/// </summary>
public class Board : MonoBehaviour
{
	/// <summary>Distance between two tile centres, in tile-root units (a tile's collider is 2x2).</summary>
	const float TileSize = 2f;

	public static List<Tile> tileList = new List<Tile>();
	public static bool IsFullFilled = true;
	public static int maxX, maxY;

	List<Tile> placed = new List<Tile>();
	Data.Level level;

	/// <summary>The level's flows as this board shows them (a daily puzzle's are transformed).</summary>
	public static byte[][] Flows(Data.Level level)
	{
		if (PlaySceneHandler.status == PLAYSCENE_STATUS.DAILY)
			return BoardTransformater.GetTransformed(AccessOpt.CopyJagged(level.flows));
		return level.flows;
	}

	public void Load(Transform tileRoot, Data.Level _level)
	{
		level = _level;
		// Released last tile first, so the pool hands each cell the tile it had (the one under the pointer
		// keeps its index).
		for (int i = placed.Count - 1; i >= 0; i--)
			if (placed[i] != null) BMPool.ReleaseItem(placed[i].gameObject);
		placed.Clear();
		tileList = new List<Tile>();
		maxX = level.width;
		maxY = level.height;
		IsFullFilled = level.blocks == null || level.blocks.Length == 0;

		for (int i = 0; i < maxX * maxY; i++)
		{
			Tile t = BMPool.GetItem("tile", tileRoot).GetComponent<Tile>();
			t.index = i;
			t.transform.localPosition = new Vector3((i % maxX - (maxX - 1) / 2f) * TileSize, ((maxY - 1) / 2f - i / maxX) * TileSize, 0);
			t.holeColorIdx = -1;
			t.hasUpWall = Has(level.upWalls, i);
			t.hasRightWall = Has(level.rightWalls, i);
			placed.Add(t);
			if (!Has(level.blocks, i))
				tileList.Add(t);
		}

		byte[][] flows = Flows(level);
		for (int c = 0; c < flows.Length; c++)
		{
			if (flows[c].Length == 0) continue;
			placed[flows[c][0]].holeColorIdx = c;
			placed[flows[c][flows[c].Length - 1]].holeColorIdx = c;
		}

		Initialize();
	}

	/// <summary>Empties every line and draws the tiles, walls, frames and blocks again.</summary>
	public void Initialize()
	{
		placed.ForEach(t => t.Initialize());
		placed.ForEach(t =>
		{
			t.hasBlock = Has(level.blocks, t.index);
			t.RefreshWall();
			t.RefreshFrame();
			t.RefreshBlock();
		});
	}

	/// <summary>Scales the board so its square (10 units at tile-root scale) fits the screen's width.</summary>
	public void Stretch(tk2dCamera cam, Transform boardTfm)
	{
		float fit = Mathf.Min(1f, cam.ScreenExtents.width * 0.95f / 10f);
		boardTfm.localScale = new Vector3(fit, fit, 1f);
	}

	static bool Has(int[] cells, int index)
	{
		return cells != null && System.Array.IndexOf(cells, index) >= 0;
	}
}
