using UnityEngine;

/// <summary>
/// The guidance over the tutorial's two boards (pack 0): Begin(index) shows the one for that board.
/// </summary>
public class Tutorial : MonoBehaviour
{
	static readonly string[] guides = {
		"Drag to connect the dots of the same colour.",
		"Fill every tile of the board to clear it."
	};

	[SerializeField] tk2dTextMesh guide;

	public int index;

	public void Begin(int _index)
	{
		index = _index;
		guide.text = guides[index];
		guide.gameObject.SetActive(true);
	}

	public void End()
	{
		guide.gameObject.SetActive(false);
	}
}
