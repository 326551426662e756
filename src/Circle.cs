/*
 * Drives a tinted circle under the pointer. ZoomIn reads the tile under the mouse, tints the
 * sprite with that tile's colour at alpha 0.3 and grows the circle to full size. ZoomOut shrinks
 * it to zero, and FollowMouse moves it to the pointer. Thick raises the alpha when two occupied
 * tiles wait on the same hole colour. Both zoom coroutines share the scale field and one handle,
 * so each start stops the other and resumes from the current size.
 */
using PriveLio;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Circle : BMRecycler
{
	public float zoomSpeed = 0.05f;
	public float thickDeg = 0.5f;

	private Coroutine zoom;

	private float scale;

	/// <summary>
	/// -1 means no tile colour: the tint falls back to grey and Thick does nothing.
	/// </summary>
	private int colorIdx = -1;
	private Tile clickedT;

	private WaitForEndOfFrame wfef = new WaitForEndOfFrame();

	public void ResetProperty()
	{
		zoom = null;

		scale = 0f;
		colorIdx = -1;

		transform.localScale = Vector3.zero;
	}

	public void ZoomIn()
	{
		if (zoom != null)
		{
			StopCoroutine(zoom);
		}

		if (Logic.tileIndexOnMouse == -1)
			return;

		clickedT = Board.tileList.First(t => t.index == Logic.tileIndexOnMouse);

		colorIdx = clickedT == null ? -1 : clickedT.ColorIdx;

		zoom = StartCoroutine(CoZoomIn(colorIdx));
	}

	public void FollowMouse()
	{
		var pos = (Vector3)InputHandler.GetMousePos();
		pos.z = -11.5f;

		transform.localPosition = pos;
	}

	public void ZoomOut()
	{
		if (zoom != null)
		{
			StopCoroutine(zoom);
		}

		zoom = StartCoroutine(CoZoomOut());
	}

	private IEnumerator CoZoomIn(int _colorIdx)
	{
		colorIdx = _colorIdx;

		var color = colorIdx == -1 ? Color.grey : CommonData.tileColor[colorIdx];

		GetComponent<tk2dSprite>().color = new Color(color.r, color.g, color.b, 0.3f);

		// Scale is clamped to exactly 1 and grows no more; the loop then sees 1 and ends, with
		// the final Lerp at full size.
		while (scale != 1f)
		{
			if (scale > 1f)
				scale = 1f;

			transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, scale);

			if (scale < 1f)
				scale += zoomSpeed;

			yield return wfef;
		}
	}

	private IEnumerator CoZoomOut()
	{
		// Clamping to 0, after which it shrinks no more, lets the exact-equality test end the loop
		// despite float steps.
		while (scale != 0)
		{
			if (scale < 0f)
				scale = 0f;

			transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, scale);

			if (scale > 0f)
				scale -= zoomSpeed;

			yield return wfef;
		}


		transform.localScale = Vector3.zero;
	}

	public void Thick()
	{
		if (colorIdx == -1)
			return;

		if (clickedT == null)
			return;

		// True only when exactly two tiles carry this hole colour and are occupied; then alpha
		// becomes thickDeg (0.5 by default), otherwise it stays 0.3.
		bool isSameColorWaiting = Board.tileList.Where(
			t => t.holeColorIdx == colorIdx
			&& t.IsOccupied
		).Count == 2;

		Color c = CommonData.tileColor[colorIdx];

		GetComponent<tk2dSprite>().color = new Color(c.r, c.g, c.b, isSameColorWaiting ? thickDeg : 0.3f);
	}
}
