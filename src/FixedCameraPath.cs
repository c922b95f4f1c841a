/*
 * Trigger sphere holding a PolyCurve camera path; when a racer's hierarchy enters it, the racer's
 * fixedCameraTarget is told to follow this path. The tension, subdivisionAngle and controlPoints
 * properties read and write the curve directly, and UpdatePath asks the curve to rebuild its
 * points from this transform.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class FixedCameraPath : MonoBehaviour
{

	[SerializeField]
	public PolyCurve curve;
	private SphereCollider sphereCollider;

	[SerializeField] public float smoothing = 0.5f;
	[SerializeField] public float speed = 1f;

	public float tension {
		get { return curve.tension; }
		set { curve.tension = value; }
	}

	public float subdivisionAngle {
		get { return curve.subdivisionAngle; }
		set { curve.subdivisionAngle = value; }
	}

	public List<Vector3> controlPoints {
		get { return curve.controlPoints; }
		set { curve.controlPoints = value; }
	}

	void Awake()
	{
		sphereCollider = GetComponent<SphereCollider>();
		// A trigger lets racers pass through while still firing OnTriggerEnter.
		sphereCollider.isTrigger = true;
	}

	public void UpdatePath()
	{
		curve.UpdatePoints(transform);
	}

	void OnTriggerEnter( Collider other )
	{
		Racer racer = other.FindComponentInParents<Racer>();
		if (racer!=null) 
		{
			racer.fixedCameraTarget.Follow (this);
		}
	}

}
