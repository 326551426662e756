using UnityEngine;

/// <summary>
/// A screen's theme decoration: the child objects whose name holds a theme's name (e.g. "xmas_snow").
/// </summary>
public class SceneDeco : MonoBehaviour
{
	/// <summary>
	/// Shows the children named after the theme and hides the others; the basic theme has none.
	/// </summary>
	public void Show(THEME theme)
	{
		string name = theme == THEME.BASIC ? null : theme.ToString().ToLower();
		foreach (Transform child in transform)
		{
			if (IsDeco(child)) child.gameObject.SetActive(name != null && child.name.ToLower().Contains(name));
		}
	}

	public void Hide()
	{
		foreach (Transform child in transform)
		{
			if (IsDeco(child)) child.gameObject.SetActive(false);
		}
	}

	static bool IsDeco(Transform child)
	{
		string n = child.name.ToLower();
		for (var t = THEME.XMAS; t <= THEME.NEWYEAR; t++)
		{
			if (n.Contains(t.ToString().ToLower())) return true;
		}
		return false;
	}
}
