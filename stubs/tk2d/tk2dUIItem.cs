// Stand-in for 2D Toolkit's tk2dUIItem: a button that sends its click message to its target.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	/// <summary>A click as tk2d delivers it: the configured method is sent to the target with this item.</summary>
	public void SimulateClick()
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
	}

	// A touch that goes down and comes up on the item is a click.
	void OnMouseUpAsButton()
	{
		SimulateClick();
	}
}
