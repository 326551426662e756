/*
 * Animates the width of a tk2dSlicedSprite bar to show a count out of max. Set jumps straight to
 * the width, while ChangeTo tweens there frame by frame and can call onChange once partway.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using PriveLio.Diagnostics;

public class Gauge : MonoBehaviour
{
	[SerializeField]
	public float dur = 1f;

	[SerializeField]
	private float minDimension;

    [SerializeField]
    private float maxDimension;

    [SerializeField]
    public int max;

    /// <summary>
    /// Fraction of the tween, from 0 to 1, at which onChange fires.
    /// </summary>
    [SerializeField]
	private float onChangeTiming;

	private Coroutine coChange;

	private int current;

	public Action onChange;

	private tk2dSlicedSprite bar
	{
		get
		{
			return gameObject.GetComponent<tk2dSlicedSprite>();
		}
	}

	private float Length { get { return maxDimension - minDimension; } }

	private float dimensionY { get { return bar.dimensions.y; } }

	public void Set(int target)
	{
		Debugger.Assert(target >= 0 && target <= max, "Gauge target number is invalid!");

		// Maps 0..max onto minDimension..maxDimension: with min 10, max 110, max count 5 and
		// target 2, 10 + 100 * 2 / 5 = 50.
		var length = minDimension + Length * target / max;

		var targetDimension = new Vector2(length, dimensionY);

		bar.dimensions = targetDimension;
	}

	public void ChangeTo(int target)
	{
		Debugger.Assert(target >= 0 && target <= max, "Gauge target number is invalid!");

		if (coChange != null)
		{
			StopCoroutine(coChange);
		}

		coChange = StartCoroutine(CoChange(target));
	}

	private IEnumerator CoChange(int target)
	{
		var _targetX = minDimension + Length * target / max;

		var alpha = 0f;
		// Per-frame step assuming 60 fps, so the tween lasts dur seconds at that rate.
		var delta = 1f / dur / 60f;

		bool isOnChangeCalled = false;

		var _start = new Vector2(bar.dimensions.x, dimensionY);
		var _target = new Vector2(_targetX, dimensionY);

		while (alpha < 1f)
		{
			alpha += delta;

			bar.dimensions = Vector2.Lerp(_start, _target, alpha);

			if (!isOnChangeCalled)
			{
				if (onChange != null)
				{
					if (alpha >= onChangeTiming)
					{
						onChange();
						isOnChangeCalled = true;
					}
				}
			}

			yield return null;
		}
	}
}
