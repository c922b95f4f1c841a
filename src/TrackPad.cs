/*
 * Serialized offsets and scales for a pad's light beam and decal.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrackPad : MeshDeformCurve {
	public GameObject lightBeam;
	public StaticDecal decal;

	public float baseOffsetY = 0;
	public float lightOffsetY = 0;

	public float meshDeformWidth = 1;
	public float lightScaleY = 1;
}
