using UnityEngine;

/// <summary>The pointer's screen position.</summary>
public static class InputHandler
{
	public static Vector2 GetMousePos()
	{
		return Input.mousePosition;
	}
}
