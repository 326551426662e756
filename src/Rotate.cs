/*
 * Spins about z by speed degrees per frame, regardless of frame time, wrapping to 0 past 360.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public float speed = 10f;

	private float angle = 0f;

	void Update()
	{
		angle += speed;

		if (angle > 360f)
		{
			angle = 0f;
		}

		transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
	}
}
