/*
 * Runs per-frame colour fades on another object's tk2dSprite. FadeIn takes white from alpha 0 to
 * 1, FadeOut from 1 to 0, and ChangeColor blends from the sprite's current colour to a target.
 * Each kind keeps one coroutine handle, which StopAll stops; a new start of the same kind does not
 * stop the run already going.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Effect : MonoBehaviour
{
	private Coroutine coFadeIn;
	private Coroutine coFadeOut;
	private Coroutine coChangeColor;

	public void StopAll()
	{
		if (coFadeIn != null)
		{
			StopCoroutine(coFadeIn);
		}
		if (coFadeOut != null)
		{
			StopCoroutine(coFadeOut);
		}
		if (coChangeColor != null)
		{
			StopCoroutine(coChangeColor);
		}
	}

	public void FadeIn(GameObject go, float dur)
	{
		coFadeIn = StartCoroutine(CoFadeIn(go, dur));
	}

	private IEnumerator CoFadeIn(GameObject go, float dur)
	{
		var sprite = go.GetComponent<tk2dSprite>();

		var wfef = new WaitForEndOfFrame();

		// The step assumes 60 fps: dur 0.5 gives 1/30, about 30 frames. A negative dur falls back
		// to 0.01, about 100 frames, and dur 0 gives infinity, so the fade finishes in one frame.
		var speed = (1f / 60f / dur);

        if (speed <= 0f)
        {
            speed = 0.01f;
        }

        float alpha = 0f;

		while (alpha < 1)
		{
			if (alpha > 1f)
				alpha = 1f;

			alpha += speed;

			// The last step can push alpha above 1; Color.Lerp clamps t, so the final colour is
			// exact.
			sprite.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), alpha);

			yield return wfef;
		}
	}

	public void FadeOut(GameObject go, float dur)
	{
		coFadeOut = StartCoroutine(CoFadeOut(go, dur));
	}

	private IEnumerator CoFadeOut(GameObject go, float dur)
	{
		var sprite = go.GetComponent<tk2dSprite>();

		var wfef = new WaitForEndOfFrame();

		var speed = (1f / 60f / dur);

        if (speed <= 0f)
        {
            speed = 0.01f;
        }

        float alpha = 0f;

		while (alpha < 1)
		{
			if (alpha > 1f)
				alpha = 1f;

			alpha += speed;

			sprite.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), alpha);

			yield return wfef;
		}
	}

	public void ChangeColor(GameObject go, float dur, Color color)
	{
		coChangeColor = StartCoroutine(CoChangeColor(go, dur, color));
	}

	private IEnumerator CoChangeColor(GameObject go, float dur, Color targetColor)
	{
		var sprite = go.GetComponent<tk2dSprite>();

		var wfef = new WaitForEndOfFrame();

		var speed = (1f / 60f / dur);

        if (speed <= 0f)
        {
            speed = 0.01f;
        }

        float alpha = 0f;

		Color prevColor = sprite.color;

		while (alpha < 1)
		{
			if (alpha > 1f)
				alpha = 1f;

			alpha += speed;

			sprite.color = Color.Lerp(prevColor, targetColor, alpha);

			yield return wfef;
		}
	}
}
