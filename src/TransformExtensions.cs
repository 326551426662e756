using UnityEngine;

/// <summary>Setters of one or two components of a Transform's local position and scale.</summary>
public static class TransformExtensions
{
	public static void SetLocalPositionY(this Transform t, float y)
	{
		Vector3 p = t.localPosition;
		p.y = y;
		t.localPosition = p;
	}

	public static void SetLocalScaleXY(this Transform t, float x, float y)
	{
		t.localScale = new Vector3(x, y, t.localScale.z);
	}
}
