using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a flow's solution on its tiles (their hint marks) for the flows the player asked about.
/// </summary>
public class Hint : MonoBehaviour
{
	List<int> shown = new List<int>();

	/// <summary>Shows the first flow not drawn as solved that has no hint yet; false when there is none.</summary>
	public bool Use(List<List<Tile>> pipeLines)
	{
		byte[][] flows = Board.Flows(PlaySceneHandler.CurrentLevel);
		for (int c = 0; c < flows.Length && c < pipeLines.Count; c++)
		{
			if (IsOn(c)) continue;
			List<Tile> solution = Solution(flows, c);
			if (pipeLines[c].IsSameList(solution)) continue;
			shown.Add(c);
			solution.ForEach(t => t.ActivateHint(true));
			return true;
		}
		return false;
	}

	public bool IsOn(int colorIdx)
	{
		return shown.Contains(colorIdx);
	}

	public void Hide(int colorIdx)
	{
		if (!shown.Remove(colorIdx)) return;
		Solution(Board.Flows(PlaySceneHandler.CurrentLevel), colorIdx).ForEach(t => t.ActivateHint(false));
	}

	/// <summary>Hides every hint.</summary>
	public void Reset()
	{
		new List<int>(shown).ForEach(Hide);
	}

	/// <summary>Shows the hints that are on again (after the tiles were initialized).</summary>
	public void Refresh()
	{
		byte[][] flows = Board.Flows(PlaySceneHandler.CurrentLevel);
		shown.ForEach(c => Solution(flows, c).ForEach(t => t.ActivateHint(true)));
	}

	static List<Tile> Solution(byte[][] flows, int colorIdx)
	{
		List<Tile> tiles = new List<Tile>();
		if (colorIdx < flows.Length)
			TileUtil.GetFullFlow(flows[colorIdx]).ForEach(i => tiles.Add(TileUtil.GetTile(i)));
		return tiles;
	}
}
