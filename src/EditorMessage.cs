using UnityEngine;

/// <summary>The editor's message line: shows a text on its label and logs it.</summary>
public class EditorMessage : MonoBehaviour
{
	[SerializeField]
	tk2dTextMesh label;

	public void Show(string text)
	{
		label.text = text;
		Debug.Log(text);
	}
}
