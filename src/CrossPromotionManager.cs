using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the cross promotion: one of its tiles (CrossPromotion components under it) in its frame, and opens a tapped
/// tile's store page. ROLLING shows the next tile each time. With no tile or frame configured it shows nothing.
/// </summary>
public class CrossPromotionManager : MonoBehaviour
{
	public static CrossPromotionManager Instance;

	public string repositoryName;
	public CP_State state = CP_State.HIDE;
	public bool scrollMoving;
	public bool isCoOnClickRunning;

	Coroutine onClickCo;
	int next;

	void Awake()
	{
		Instance = this;
	}

	public void Show(string zone, CP_Mode mode)
	{
		CrossPromotion[] tiles = Tiles();
		CrossPromotionFrame frame = Frame();
		if (tiles.Length == 0 || frame == null)
			return;
		Hide();
		state = CP_State.SHOW;
		CrossPromotion cp = tiles[next % tiles.Length];
		if (mode == CP_Mode.ROLLING)
			next++;
		frame.gameObject.SetActive(true);
		frame.CurCP = cp;
		cp.Zone = zone;
		cp.gameObject.SetActive(true);
	}

	public void Hide()
	{
		state = CP_State.HIDE;
		foreach (CrossPromotion cp in Tiles())
			cp.gameObject.SetActive(false);
		CrossPromotionFrame frame = Frame();
		if (frame != null)
		{
			frame.CurCP = null;
			frame.gameObject.SetActive(false);
		}
	}

	/// <summary>A tap opens the tile's store page a moment later, unless a new press cancels it.</summary>
	public void StartOnClickCo(CrossPromotion cp)
	{
		StopOnClickCo();
		onClickCo = StartCoroutine(OnClickCo(cp));
	}

	public void StopOnClickCo()
	{
		if (onClickCo != null) StopCoroutine(onClickCo);
		onClickCo = null;
		isCoOnClickRunning = false;
	}

	IEnumerator OnClickCo(CrossPromotion cp)
	{
		isCoOnClickRunning = true;
		yield return new WaitForSeconds(0.2f);
		isCoOnClickRunning = false;
		onClickCo = null;
		if (cp != null) cp.OnClick();
	}

	CrossPromotion[] Tiles()
	{
		return GetComponentsInChildren<CrossPromotion>(true);
	}

	CrossPromotionFrame Frame()
	{
		return GetComponentInChildren<CrossPromotionFrame>(true);
	}
}
