using System.Collections;
using UnityEngine;

/// <summary>
/// A text band across the board: Show() for a clear; a text put in queText is shown on the next
/// frame.
/// </summary>
public class Band : MonoBehaviour
{
	public static string queText;

	[SerializeField] tk2dTextMesh label;
	[SerializeField] float showTime = 1.2f;

	// Hidden until shown.
	void Awake()
	{
		label.gameObject.SetActive(false);
	}

	void Update()
	{
		if (string.IsNullOrEmpty(queText)) return;
		string text = queText;
		queText = null;
		Play(text);
	}

	public void Show()
	{
		Play("Clear!");
	}

	void Play(string text)
	{
		StopAllCoroutines();
		label.text = text;
		label.gameObject.SetActive(true);
		if (gameObject.activeInHierarchy)
			StartCoroutine(CoHide());
	}

	IEnumerator CoHide()
	{
		yield return new WaitForSeconds(showTime);
		label.gameObject.SetActive(false);
	}
}
