/*
 * Base for surfaces that follow a Bezier curve: shared curve, UV map, start and end rotations, and
 * start and end sizes, with subclasses supplying sizing, placement and meshes.
 */
using UnityEngine;

[System.Serializable]
public abstract class TrackSurface : GameData {

//------------------------------------------------
// Curve gameplay data
//------------------------------------------------
	public CubicBezier curve;
	public UVMap uv;

	public Quaternion startRotation;
	public Quaternion endRotation;

	public float sizeStart = 5;
	public float sizeEnd = 5;
	public InterpolationMode sizeInterpolationMode = InterpolationMode.Smooth;
	
// return the 3D position, normal, and forward direction given a t value between 0 and 1
	public abstract VectorTransform GetTransformInfo ( float tx, float ty, Transform parent, bool surfacePoint = false );

	public abstract float GetSize( float ty );
	public abstract Mesh GenerateMesh( DetailLevel LOD );
	public abstract Mesh GenerateMesh();

	public Vector3 GetUpVector( float t )
	{
		// Blends the two rotations by t, so t 0.5 sits halfway between them, then turns world up
		// by the result.
		return Quaternion.Lerp( startRotation, endRotation, t ) * Vector3.up;
	}

	public Vector3 GetGravityVector()
	{
		return Vector3.zero;
	}
}
