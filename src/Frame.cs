using UnityEngine;

/// <summary>
/// The board's outline drawn on a tile: an edge on each side where no puzzle tile lies (board edge or
/// block).
/// </summary>
public class Frame : MonoBehaviour
{
	[SerializeField] GameObject up, down, left, right;

	Tile tile;

	public void Clear()
	{
		up.SetActive(false);
		down.SetActive(false);
		left.SetActive(false);
		right.SetActive(false);
	}

	public void Init(Tile _tile)
	{
		tile = _tile;
	}

	public void Refresh()
	{
		bool on = tile != null && !tile.hasBlock;
		up.SetActive(on && tile.GetNear(DIR.UP) == null);
		down.SetActive(on && tile.GetNear(DIR.DOWN) == null);
		left.SetActive(on && tile.GetNear(DIR.LEFT) == null);
		right.SetActive(on && tile.GetNear(DIR.RIGHT) == null);
	}
}
