// Stand-in for 2D Toolkit's tk2dSlicedSprite: a plain component that keeps its values, its size included.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; }
}
