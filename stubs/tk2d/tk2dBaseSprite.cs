// Stand-in for 2D Toolkit's tk2dBaseSprite: the shared base of the sprites, keeping colour and sprite name.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
	public string spriteName { get; set; }
}
