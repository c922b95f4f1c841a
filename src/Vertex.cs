/*
 * A vertex record whose optional attributes are nullable, so any attribute a constructor does not
 * set stays null rather than zero. Overloads cover the attribute mixes used by mesh builders,
 * including a flag that routes a second UV into the lightmap slot.
 */
using UnityEngine;

public class Vertex {

//------------------------
// Constructors
//------------------------
	public Vertex( Vector3 position ) {
		this.position = position;
	}

	public Vertex( Vector3 position, Vector3 normal ) {
		this.position = position;
		this.normal = normal;
	}

	public Vertex( Vector3 position, Color color ) {
		this.position = position;
		this.color = color;
	}

	public Vertex( Vector3 position, Vector3 normal, Vector4 tangent ) {
		this.position = position;
		this.normal = normal;
		this.tangent = tangent;
	}

	public Vertex( Vector3 position, Vector3 normal, Vector2 uv0 ) {
		this.position = position;
		this.normal = normal;
		this.uv0 = uv0;
	}

	/// <summary>
	/// When isLightmapUV is true the second UV is stored in uv2 and uv1 stays null; false does the
	/// reverse.
	/// </summary>
	public Vertex( Vector3 position, Vector3 normal, Vector2 uv0, Vector2 uv1, bool isLightmapUV ) {
		this.position = position;
		this.normal = normal;
		this.uv0 = uv0;
		if( isLightmapUV ) {
			this.uv2 = uv1;
		} else {
			this.uv1 = uv1;
		}
	}
	
	public Vertex( Vector3 position, Vector3 normal, Vector4 tangent, Vector2 uv0, Vector2 uv1, bool isLightmapUV ) {
		this.position = position;
		this.normal = normal;
		this.tangent = tangent;
		this.uv0 = uv0;
		if( isLightmapUV ) {
			this.uv2 = uv1;
		} else {
			this.uv1 = uv1;
		}
	}

	public Vertex( Vector3 position, Vector3 normal, Vector2 uv0, Vector2 uv1, Vector2 uv2 ) {
		this.position = position;
		this.normal = normal;
		this.uv0 = uv0;
		this.uv1 = uv1;
		this.uv2 = uv2;
	}

	public Vertex( Vector3 position, Vector3 normal, Vector4 tangent, Vector2 uv0, Vector2 uv1, Vector2 uv2 ) {
		this.position = position;
		this.normal = normal;
		this.tangent = tangent;
		this.uv0 = uv0;
		this.uv1 = uv1;
		this.uv2 = uv2;
	}

	public Vector3 position;
	/// <summary>
	/// Only position is non-nullable; every other attribute is null unless a constructor sets it.
	/// </summary>
	public Vector3? normal;
	public Vector4? tangent;
	public Color? color;
	public Vector2? uv0;
	public Vector2? uv1;
	public Vector2? uv2;
}
