using System;
using UnityEngine;

/// <summary>
/// Pointer hub (mouse, touch or stylus): raises onMouseDown when the button goes down, onMousePress
/// every frame it is held, onMouseDrag while held and the pointer moved, onMouseUp when it comes
/// up. Its component runs on the scene manager's hidden object.
/// </summary>
public class InputManagerWithStylusPen : MonoBehaviour
{
	public static Action onMouseDown;
	public static Action onMouseDrag;
	public static Action onMousePress;
	public static Action onMouseUp;

	Vector3 lastPos;

	void Update()
	{
		Vector3 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			lastPos = pos;
			if (onMouseDown != null)
				onMouseDown();
		}
		else if (Input.GetMouseButton(0))
		{
			if (pos != lastPos && onMouseDrag != null)
				onMouseDrag();
			lastPos = pos;
		}
		if (Input.GetMouseButton(0) && onMousePress != null)
			onMousePress();
		if (Input.GetMouseButtonUp(0) && onMouseUp != null)
			onMouseUp();
	}
}
