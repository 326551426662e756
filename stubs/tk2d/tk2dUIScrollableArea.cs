// Stand-in for 2D Toolkit's tk2dUIScrollableArea: keeps the lengths of its content and visible area.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength { get; set; }
	public float VisibleAreaLength { get; set; }
}
