// Stand-in for 2D Toolkit's tk2dCamera: zoom factor and the world area the screen shows.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	// tk2d's default orthographic setting: 100 screen pixels to one world unit at zoom 1.
	const float PixelsPerMeter = 100f;

	public float ZoomFactor { get; set; } = 1f;

	/// <summary>The screen's extents in world units around the camera, smaller as the zoom grows.</summary>
	public Rect ScreenExtents
	{
		get
		{
			float w = Screen.width / PixelsPerMeter / ZoomFactor, h = Screen.height / PixelsPerMeter / ZoomFactor;
			Vector3 p = transform.position;
			return new Rect(p.x - w / 2, p.y - h / 2, w, h);
		}
	}
}
