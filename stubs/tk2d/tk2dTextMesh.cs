// Stand-in for 2D Toolkit's tk2dTextMesh: a text label that keeps its text, colour and scale.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;
}
