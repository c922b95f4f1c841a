/*
 * Holds a position as three floats plus an index. Each read of xyz builds a new Vector3.
 */
using UnityEngine;

public class VertexData
{
	public float x;
	public float y;
	public float z;
	public int index;

	// Specific value constructor
	public VertexData(float x, float y, float z, int index)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.index = index;
	}
	
	public Vector3 xyz
	{
		get { return new Vector3(x, y, z); }
	}
}
