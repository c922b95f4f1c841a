/*
 * Holds a position, rotation and scale as a plain serializable value. Lerp blends two of them,
 * linearly for position and scale and spherically for rotation. The direction properties rotate
 * Unity's unit axes by the stored rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class SimpleTransform
{
	public Vector3 position;
	public Quaternion rotation;
	public Vector3 scale;

	public SimpleTransform(Vector3 position, Quaternion rotation, Vector3 scale)
	{
		this.position = position;
		this.rotation = rotation;
		this.scale = scale;
	}

	public static SimpleTransform Lerp(SimpleTransform a, SimpleTransform b, float t)
	{
		// Vector3.Lerp and Quaternion.Slerp clamp t to 0–1, so a t outside that range returns a or
		// b.
		return new SimpleTransform(Vector3.Lerp(a.position, b.position, t), Quaternion.Slerp(a.rotation, b.rotation, t), Vector3.Lerp(a.scale, b.scale, t));
	}

	public override string ToString()
	{
		return "SimpleTransform Pos:"+position+", Rot:"+rotation+" Scale:"+scale;
	}

	public Vector3 forward
	{
		get
		{
			return rotation*Vector3.forward;
		}
	}

	public Vector3 up
	{
		get
		{
			return rotation*Vector3.up;
		}
	}

	public Vector3 right
	{
		get
		{
			return rotation*Vector3.right;
		}
	}

	public Vector3 back
	{
		get
		{
			return rotation*Vector3.back;
		}
	}

	public Vector3 down
	{
		get
		{
			return rotation*Vector3.down;
		}
	}

	public Vector3 left
	{
		get
		{
			return rotation*Vector3.left;
		}
	}
}
