using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The picture an art level reveals when cleared: shown for a moment, then the callback runs.
/// </summary>
public class ArtClear : MonoBehaviour
{
	[SerializeField] GameObject picture;
	[SerializeField] float showTime = 1.5f;

	// Hidden until shown.
	void Awake()
	{
		picture.SetActive(false);
	}

	public void Show(Action callback)
	{
		picture.SetActive(true);
		if (gameObject.activeInHierarchy)
			StartCoroutine(CoShow(callback));
		else if (callback != null)
			callback();
	}

	IEnumerator CoShow(Action callback)
	{
		yield return new WaitForSeconds(showTime);
		if (callback != null)
			callback();
	}

	public void Reset()
	{
		StopAllCoroutines();
		picture.SetActive(false);
	}
}
