using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the cross promotion tiles (CrossPromotion components under it) and opens a tapped one's store page.
/// With none configured it shows nothing.
/// </summary>
public class CrossPromotionManager : MonoBehaviour
{
	public static CrossPromotionManager Instance;

	public string repositoryName;
	public CP_State state = CP_State.HIDE;
	public bool scrollMoving;
	public bool isCoOnClickRunning;

	Coroutine onClickCo;

	void Awake()
	{
		Instance = this;
	}

	public void Show(string zone, CP_Mode mode)
	{
		state = CP_State.SHOW;
		foreach (CrossPromotion cp in Tiles())
		{
			cp.Zone = zone;
			cp.gameObject.SetActive(true);
		}
	}

	public void Hide()
	{
		state = CP_State.HIDE;
		foreach (CrossPromotion cp in Tiles())
			cp.gameObject.SetActive(false);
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
}
