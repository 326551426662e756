using UnityEngine;

/// <summary>
/// The maker's pager over a scroll area: shows one of customPages at a time and tells the
/// IScrollPage handler above it when the page changes.
/// </summary>
public class tk2dUIScrollPage : MonoBehaviour
{
	public GameObject[] customPages;

	public int PageCount { get; set; }

	public int PageIndex { get; private set; }

	/// <summary>
	/// Pages are switched at once; animate and time only say how the art would slide.
	/// </summary>
	public void ChangePage(int index, bool animate, float time)
	{
		PageIndex = Mathf.Clamp(index, 0, Mathf.Max(PageCount - 1, 0));
		for (int i = 0; i < customPages.Length; i++)
		{
			customPages[i].SetActive(i == PageIndex);
		}
		IScrollPage handler = Handler;
		if (handler != null) handler.OnChangedPage(this, customPages.Length > PageIndex ? customPages[PageIndex] : null, PageIndex);
	}

	public void GoToPrevPage()
	{
		if (PageIndex > 0) ChangePage(PageIndex - 1, true, 0.3f);
	}

	public void GoToNextPage()
	{
		if (PageIndex < PageCount - 1) ChangePage(PageIndex + 1, true, 0.3f);
	}

	private IScrollPage Handler
	{
		get
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (MonoBehaviour c in t.GetComponents<MonoBehaviour>())
				{
					if (c is IScrollPage) return (IScrollPage)c;
				}
			}
			return null;
		}
	}
}
