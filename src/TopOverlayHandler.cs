/*
 * Zoom slider overlay that maps a zoom value between 3 and 15 onto a knob's x position across a
 * bar 4.8 units wide centered at 0, and applies that value to the play-scene camera's ZoomFactor.
 * Entering the overlay resets the zoom to the minimum. Pressing the bar turns the pointer x back
 * into a zoom value through the inverse mapping.
 */
using UnityEngine;

public class TopOverlayHandler : MonoBehaviour, IUIOverlay
{
	[SerializeField]
	private GameObject bar;
	[SerializeField]
	private GameObject circle;
	[SerializeField]
	private tk2dCamera playSceneCam;

	private float zoomValue;
	private float minZV = 3f;
	private float maxZV = 15f;
	private float barWidth = 4.8f;

	#region IHandlerBase implmentation
	public void DoDataExchange()
	{
		
	}
	#endregion

	#region IUIOverlay implementation
	public void OnEnterUIOveray(object param)
	{
		zoomValue = minZV;
		UpdateUI();
	}

	public void OnLeaveUIOveray()
	{
		
	}
	#endregion

	private void UpdateUI()
	{
		// Clamps to [3, 15] first, so an out-of-range value still places the knob on the bar.
		if(zoomValue < minZV) 
		{
			zoomValue = minZV;
		}
		if(zoomValue > maxZV)
		{
			zoomValue = maxZV;
		}
		// Example: zoomValue 9 gives percent (9-3)/12 = 0.5, so the knob's x is 0.5*4.8 - 2.4 = 0,
		// the bar's center.
		float percent = (zoomValue - minZV) / (maxZV - minZV);
		circle.transform.localPosition = new Vector3(percent * barWidth - barWidth / 2, 0, -1.1f);
		playSceneCam.ZoomFactor = zoomValue;
	}

	private void OnDownBar()
	{
		float posX = InputHandler.GetMousePos().x;
		float halfBarWidth = barWidth / 2;
		if(posX < -halfBarWidth)
		{
			posX = -halfBarWidth;
		}
		if(posX > halfBarWidth)
		{
			posX = halfBarWidth;
		}
		circle.transform.localPosition = new Vector3(posX, 0, -1.1f);
		// Example: pointer x 1.2 gives percent (1.2+2.4)/4.8 = 0.75, so zoom = 0.75*12 + 3 = 12.
		float percent = (posX + halfBarWidth) / barWidth;
		zoomValue = percent * (maxZV - minZV) + minZV;
		UpdateUI();
	}
}
