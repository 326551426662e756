// Stand-in for TextMesh Pro's TMP_Text: the base of its text components, keeping text and colour.
using UnityEngine;

namespace TMPro
{
	public abstract class TMP_Text : MonoBehaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
