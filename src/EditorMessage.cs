using System;
using UnityEngine;

public class EditorMessage : MonoBehaviour
{
	public void Show(string text) { throw new NotImplementedException("issue 11"); }
}
