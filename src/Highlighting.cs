using System.Collections;
using UnityEngine;

/// <summary>
/// Briefly marks a tile (the empty twin hole of the colour the player pressed).
/// </summary>
public class Highlighting : MonoBehaviour
{
	[SerializeField] tk2dSprite mark;
	[SerializeField] float showTime = 0.5f;

	// Hidden until shown.
	void Awake()
	{
		mark.gameObject.SetActive(false);
	}

	public void Show(Tile tile)
	{
		StopAllCoroutines();
		mark.transform.position = tile.transform.position;
		Color c = tile.ColorIdx == -1 ? Color.white : CommonData.tileColor[tile.ColorIdx];
		mark.color = new Color(c.r, c.g, c.b, 0.5f);
		mark.gameObject.SetActive(true);
		if (gameObject.activeInHierarchy)
			StartCoroutine(CoHide());
	}

	IEnumerator CoHide()
	{
		yield return new WaitForSeconds(showTime);
		mark.gameObject.SetActive(false);
	}
}
