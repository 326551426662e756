using UnityEngine;

public class ShineRotate : MonoBehaviour
{
    public float xSpeed;
    public float ySpeed;
    public float zSpeed;

	// Update is called once per frame
	void Update ()
    {
        // Scaling by deltaTime makes the speeds degrees per second, independent of frame rate.
        transform.Rotate( xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, zSpeed * Time.deltaTime );
	}
}
