using UnityEngine;

/// <summary>
/// The frame the rolling cross promotion shows its tile in: taps are checked through the UI camera, and a press
/// shrinks it from its authored scale.
/// </summary>
public class CrossPromotionRollingFrame : CrossPromotionFrame
{
	[SerializeField]
	Camera uiCamera;

	void Start()
	{
		cam = uiCamera;
		SetLocalScale(transform.localScale);
	}

	public override void SetLocalScale(Vector3 scale)
	{
		onUpScale = scale;
		onDownScale = scale * 0.9f;
		transform.localScale = scale;
	}
}
