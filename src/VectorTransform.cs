/*
 * A position with up and forward vectors that can be rotated, converted into a transform's local
 * space, and written to a Transform as world or local pose.
 */
using UnityEngine;

[System.Serializable]
public class VectorTransform {
	public Vector3 position;
	public Vector3 up;
	public Vector3 forward;

	public VectorTransform()
	{

	}

	public VectorTransform( Vector3 position, Vector3 up, Vector3 forward )
	{
		this.position = position;
		this.up = up;
		this.forward = forward;
	}
	
	public void ApplyToTransform( Transform transform )
	{
		transform.position = position;
		// LookRotation keeps forward exact and treats up only as a hint, so an up vector that is
		// not perpendicular to forward still gives a rotation.
		transform.rotation = Quaternion.LookRotation( forward, up );
	}

	public void ApplyToLocalTransform( Transform transform )
	{
		transform.localPosition = position;
		transform.localRotation = Quaternion.LookRotation( forward, up );
	}

	/// <summary>
	/// Only the position is a point; the two directions ignore the transform's position.
	/// </summary>
	public void InverseTransform( Transform transform )
	{
		position = transform.InverseTransformPoint( position );
		forward = transform.InverseTransformDirection( forward );
		up = transform.InverseTransformDirection( up );
	}

	public void Rotate( Vector3 eulerAngles )
	{
		Rotate( Quaternion.Euler( eulerAngles ) );
	}

	public void Rotate( Quaternion rotation )
	{
		// Position stays where it is; only the orientation vectors turn.
		forward = rotation * forward;
		up = rotation * up;
	}
}
