using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One page of the level list: a LevelButton for each of its up to 30 levels, 6 a row.
/// </summary>
public class LevelPage : MonoBehaviour
{
	public Data.Package pack;
	private List<LevelButton> buttons = new List<LevelButton>();

	public void Init(int pageIndex, Data.Package _pack)
	{
		Clean();
		pack = _pack;
		for (int i = pageIndex * 30; i < pack.levels.Length && i < (pageIndex + 1) * 30; i++)
		{
			GameObject go = BMPool.GetItem("levelButton", transform);
			int k = i % 30;
			go.transform.localPosition = new Vector3((k % 6 - 2.5f) * 1.2f, (2f - k / 6) * 1.2f, 0f);
			LevelButton button = go.GetComponent<LevelButton>();
			button.level = pack.levels[i];
			buttons.Add(button);
		}
		Refresh();
	}

	public void Refresh()
	{
		buttons.ForEach(b => b.Refresh(pack));
	}

	public void Clean()
	{
		buttons.ForEach(b => BMPool.ReleaseItem(b.gameObject));
		buttons.Clear();
		pack = null;
	}
}
