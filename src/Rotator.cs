/*
 * Spins its transform each frame about every enabled axis at speed degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
	public float speed = 10;

	public bool x;
	public bool y;
	public bool z;

	public Transform cachedTransform;

	void Awake()
	{
		cachedTransform = transform;
	}

	void Update()
	{
		// Scaling by deltaTime keeps the rate per second; e.g. a speed of 10 turns 10 degrees each
		// second at any frame rate.
		float deltaTime = Time.deltaTime;

		if ( z )
		{
			cachedTransform.Rotate(Vector3.forward, speed * deltaTime);
		}

		if ( y )
		{
			cachedTransform.Rotate(Vector3.up, speed * deltaTime);
		}

		if ( x )
		{
			cachedTransform.Rotate(Vector3.left, speed * deltaTime);
		}
	}
}
