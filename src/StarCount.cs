using UnityEngine;

/// <summary>
/// The level list's star count: the stars won in the shown pack over the stars it holds.
/// </summary>
public class StarCount : MonoBehaviour
{
	[SerializeField]
	private tk2dTextMesh label;

	/// <summary>
	/// The pack is the one the level list's first page holds.
	/// </summary>
	public void Refresh()
	{
		Transform top = transform;
		while (top.parent != null) top = top.parent;
		LevelPage page = top.GetComponentInChildren<LevelPage>();
		if (page == null || page.pack == null) return;
		label.text = page.pack.StarCount + "/" + page.pack.MaxStarCount;
	}
}
