/*
 * Builds a tube-like mesh along the inherited curve. Its cross-section is a circular arc from
 * arcStart to arcEnd degrees, with a radius interpolated between sizeStart and sizeEnd.
 * GenerateMesh samples the curve at curveSegments+1 points and builds a ring of arcSegments+1
 * vertices at each one. It adds optional strips along the arc's two edges and fan caps at either
 * end, then merges everything into one mesh. GetTransformInfo maps a (tx, ty) coordinate to a
 * frame on this surface, using the same arc angle and up vector as the mesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoidArc : TrackSurface
{
	public float arcStart = 0;
	public float arcEnd = 360;

	public int curveSegments = 16;
	public int arcSegments = 8;

	public bool capStart = false;
	public bool capEnd = false;
	public bool capArc = false;

	public UVMap uvCapStart;
	public UVMap uvCapEnd;
	public UVMap uvCapArc;

	public override VectorTransform GetTransformInfo(float tx, float ty, Transform parent, bool surfacePoint = false)
	{
		VectorTransform info = new VectorTransform();

		//The u coordinate is a unit in the range 0-1
		tx += 0.5f;

		// Wraps tx back into 0–1 after the half shift. For example, tx = 0.7 becomes 1.2 and then
		// 0.2.
		while(tx > 1)
			--tx;
		while(tx < 0)
			++tx;

		Vector3 direction = curve.Direction(ty);
		Quaternion rotation = Quaternion.LookRotation(direction, GetUpVector(ty));
		// The arc normal is a 2D direction in the curve's cross-section, and the look rotation
		// turns it so that it lies across the curve at ty.
		Vector3 offset = (rotation*GetArcNormal(tx)).normalized;

		info.forward = parent.TransformDirection(direction);
		info.up = parent.TransformDirection(offset);
		info.position = parent.TransformPoint(curve.Position(ty));

		//Add the size cylindrically so the point sits aligned to the 'surface' of the track mesh
		if(surfacePoint)
			info.position += (info.up*GetSize(ty));

		return info;
	}

	public override float GetSize(float t)
	{
		return MathUtility.Interpolate(sizeStart, sizeEnd, t, sizeInterpolationMode);
	}

	//--------------------------------------------------------------
	// MESH 
	//--------------------------------------------------------------

	public override Mesh GenerateMesh(DetailLevel LOD)
	{
		//LOD has no effect
		return GenerateMesh();
	}

	//The size at a given t value as a multiplier applied to the radius of the circular profile at each segment
	protected delegate float RadiusFunction(float t);

	private Vector2 GetArcNormal(float t)
	{
		// The angle is lerped between arcStart and arcEnd and then shifted by 180°. With 0 and
		// 360, t = 0 gives (sin 180°, cos 180°) = (0, -1), pointing opposite the up vector, and t
		// = 0.25 gives (-1, 0).
		float angle = ((Mathf.Lerp(arcStart, arcEnd, t)+180f))*Mathf.Deg2Rad;

		return new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
	}

	public override Mesh GenerateMesh()
	{
		uv.uv0.ClearUVs();
		uv.uv1.ClearUVs();
		uv.uv2.ClearUVs();
		if(uvCapArc)
			uvCapArc.ClearUVs();

		List<MeshData> meshes = new List<MeshData>();

		// A grid of curveSegments+1 rings, each with arcSegments+1 vertices. For a full 360° arc
		// the first and last vertex of each ring coincide, but both are kept.
		MeshPatch tube = new MeshPatch(curveSegments+1, arcSegments+1);
		MeshStrip capMesh = new MeshStrip();

		for(int i = 0; i <= curveSegments; ++i)
		{
			//Get the percentage of where we are along the spline
			float t = i.PercentageOf(curveSegments);

			tube.Vertices.AddRange(RingVertices(t, this.GetSize, NormalDirection.Normal));

			if(capArc)
				capMesh.Vertices.AddRange(ArcCapVertices(t, this.GetSize, NormalDirection.Normal));
		}

		tube.Triangulate(uv, TriangleWinding.Clockwise);
		meshes.Add(tube);

		if(capArc)
		{
			capMesh.Triangulate(uvCapArc, TriangleWinding.Clockwise);
			meshes.Add(capMesh);
		}

		if(capStart)
		{
			MeshFan fan = new MeshFan();
			// The start cap's normal points back along the curve and the end cap's points forward
			// along it, so each faces outward from its tube end.
			fan.Vertices.AddRange(CrossSectionVertices(0, GetSize, uvCapStart, NormalDirection.Flipped, TriangleWinding.Clockwise));
			fan.Triangulate(TriangleWinding.Clockwise);

			meshes.Add(fan);
		}

		if(capEnd)
		{
			MeshFan fan = new MeshFan();
			fan.Vertices.AddRange(CrossSectionVertices(1, GetSize, uvCapEnd, NormalDirection.Normal, TriangleWinding.CounterClockwise));
			fan.Triangulate(TriangleWinding.CounterClockwise);

			meshes.Add(fan);
		}

		return MeshData.Combine(meshes.ToArray()).BuildMesh(BuildMeshOptions.Optimize | BuildMeshOptions.CalculateBounds);
	}

	protected List<Vertex> RingVertices(float t, RadiusFunction rf, NormalDirection normalDirection)	
	{
		List<Vertex> ringVertices = new List<Vertex>();

		Vector3 point = curve.Position(t);
		Vector3 direction = curve.Direction(t);		//The direction of the curve at t
		Quaternion rotation = Quaternion.LookRotation(direction, GetUpVector(t));
		float size = rf(t);

		for(int j = 0; j <= arcSegments; ++j)
		{
			Vector3 arcNormal = normalDirection.Apply(GetArcNormal(j.PercentageOf(arcSegments)));

			Vector3 offset = rotation*arcNormal;

			// The size acts as the radius: the vertex sits size units from the curve point along
			// the rotated arc normal, which is also used as its normal.
			Vector3 vertexPosition = point + (offset*size);

			ringVertices.Add(new Vertex(vertexPosition, offset.normalized));
		}

		return ringVertices;
	}

	protected List<Vertex> ArcCapVertices(float t, RadiusFunction rf, NormalDirection nd)
	{
		List<Vertex> vertices = new List<Vertex>();

		Vector3 position = curve.Position(t);
		Vector3 direction = curve.Direction(t);
		Quaternion rotation = Quaternion.LookRotation(direction, GetUpVector(t));

		Vector3 arcStartVector = rotation*nd.Apply(GetArcNormal(0));
		Vector3 arcEndVector = rotation*nd.Apply(GetArcNormal(1));

		Vector3 arcStart = position + (arcStartVector*rf(t));
		Vector3 arcEnd = position + (arcEndVector*rf(t));

		// The strip's normal is perpendicular both to the chord between the arc's end points and
		// to the curve direction.
		Vector3 normal = Vector3.Cross((arcEnd-arcStart).normalized, direction);

		vertices.Add(new Vertex(arcStart, normal));
		vertices.Add(new Vertex(arcEnd, normal));

		return vertices;
	}

	protected List<Vertex> CrossSectionVertices(float t, RadiusFunction rf, UVMap uvMap, NormalDirection normalDirection, TriangleWinding winding)
	{
		List<Vertex> vertices = new List<Vertex>();

		float size = rf(t);
		Vector3 point = curve.Position(t);
		Vector3 direction = curve.Direction(t);		
		Quaternion rotation = Quaternion.LookRotation(direction, GetUpVector(t));
		// The cap's normal: the curve's direction, flipped when asked.
		direction = normalDirection.Apply(direction);
		Vector2 pivot = Vector2.one*0.5f;

		for(int j = 0; j < arcSegments+1; ++j)
		{
			Vector2 normal = GetArcNormal(j.PercentageOf(arcSegments));
			Vector3 offset = rotation*normal;
			Vector3 vertexPosition = point + (offset*size);
			// Maps the unit arc normal into the 0–1 UV square centred on (0.5, 0.5). For example,
			// the normal (0, -1) gives (0.5, 0), and the winding may then change x.
			Vector2 uvTBN = pivot + (normal*0.5f);

			uvTBN.x = winding.ApplyForUV(uvTBN.x);

			// The channel set picks the Vertex constructor, and uvMap[0], [1] and [2] remap the
			// same square coordinate into each channel's rectangle. The boolean is false when the
			// second coordinate comes from uvMap[1] and true when it comes from uvMap[2]. Any
			// other value adds no vertex.
			switch(uvMap.Channels)
			{
				case UVChannels.None:
					vertices.Add(new Vertex(vertexPosition, direction));
					break;
				case UVChannels.First:
					vertices.Add(new Vertex(vertexPosition, direction, uvTBN));
					break;
				case UVChannels.FirstAndSecond:
					vertices.Add(new Vertex(vertexPosition, direction, uvMap[0].MapToRect(uvTBN), uvMap[1].MapToRect(uvTBN), false));
					break;
				case UVChannels.FirstAndLightmap:
					vertices.Add(new Vertex(vertexPosition, direction, uvMap[0].MapToRect(uvTBN), uvMap[2].MapToRect(uvTBN), true));
					break;
				case UVChannels.All:
					vertices.Add(new Vertex(vertexPosition, direction, uvMap[0].MapToRect(uvTBN), uvMap[1].MapToRect(uvTBN), uvMap[2].MapToRect(uvTBN)));
					break;
			}
		}

		return vertices;
	}

	public void DrawGizmos(Matrix4x4 matrix, Color? curveColor, Color? startCapColor, Color? endCapColor)
	{
		// The caller's Gizmos.matrix is saved here and restored at the end.
		Matrix4x4 mx = Gizmos.matrix;

		Gizmos.matrix = matrix;

		if(curveColor != null)
			DebugUtility.DrawCurve(curve, curveColor.Value, curveSegments);

		if(startCapColor != null)
			DebugUtility.DrawCircle(curve.Position(0), Quaternion.identity, GetSize(0), startCapColor, arcSegments);

		if(endCapColor != null)
			DebugUtility.DrawCircle(curve.Position(1), (Quaternion.Inverse(startRotation)*endRotation), GetSize(1), endCapColor, arcSegments);

		Gizmos.matrix = mx;
	}
}
