using UnityEngine;
using Xunit;

public class MeshBuilderTests
{
	// A 2x2 grid at z = 0, row by row; seen from -z (the engine's camera looking along +z) the
	// clockwise quad runs 0, 2, 1 and 1, 2, 3.
	[Theory]
	[InlineData(TriangleWinding.Clockwise, new[] { 0, 2, 1, 1, 2, 3 }, -1f)]
	[InlineData(TriangleWinding.CounterClockwise, new[] { 1, 2, 0, 3, 2, 1 }, 1f)]
	public void MeshDataBuildsTrianglesInWindingAsked(TriangleWinding winding, int[] triangles, float normalZ)
	{
		Vector3[] grid = { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) };
		MeshPatch patch = new MeshPatch(2, 2);
		foreach(Vector3 p in grid)
			patch.Add(new Vertex(p, Vector3.up));
		patch.Triangulate(null, winding);

		Mesh kept = patch.BuildMesh();
		Assert.Equal(grid, kept.vertices);
		Assert.Equal(triangles, kept.triangles);
		Assert.All(kept.normals, n => Assert.Equal(Vector3.up, n));

		// Recalculated normals face the side the winding makes the front.
		Mesh recalculated = patch.BuildMesh(BuildMeshOptions.CalculateNormals);
		Assert.All(recalculated.normals, n => Assert.Equal(new Vector3(0, 0, normalZ), n));
	}

	// A straight curve 3 units along +z, radius 5, 4 curve segments by 6 arc segments, every cap on, every UV map with
	// its first and second sets; built twice, as the editor rebuilds it.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void GenerateMeshCountsAndNormalsFollowParameters(bool tunnel)
	{
		TrackSurface surface;
		if(tunnel)
			surface = new SurfaceTunnel { curveSegments = 4, arcSegments = 6, capStart = true, capEnd = true, capArc = true,
				uvCapStart = TwoSets(), uvCapEnd = TwoSets(), uvCapArc = TwoSets() };
		else
			surface = new SoidArc { curveSegments = 4, arcSegments = 6, capStart = true, capEnd = true, capArc = true,
				uvCapStart = TwoSets(), uvCapEnd = TwoSets(), uvCapArc = TwoSets() };
		surface.curve = new CubicBezier(Vector3.zero, Vector3.forward, Vector3.forward * 2, Vector3.forward * 3);
		surface.uv = TwoSets();
		surface.startRotation = surface.endRotation = Quaternion.identity;

		surface.GenerateMesh();
		Mesh mesh = surface.GenerateMesh();

		// Tube 5 rings of 7, arc cap 2 per ring, two fans of 7; triangles: 4x6 quads, 4 strip quads, 5 per fan.
		Assert.Equal(5 * 7 + 5 * 2 + 2 * 7, mesh.vertexCount);
		Assert.Equal((4 * 6 * 2 + 4 * 2 + 2 * 5) * 3, mesh.triangles.Length);
		Assert.Equal(mesh.vertexCount, mesh.uv.Length);
		Assert.Equal(mesh.vertexCount, mesh.uv1.Length);

		// NormalDirection.Normal keeps the arc's normals: the ring starts straight down (angle 0)
		// and every tube normal points out from the curve.
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		Assert.True((vertices[0] - new Vector3(0, -5, 0)).magnitude < 1e-4f);
		for(int i = 0; i < 5 * 7; i++)
		{
			Vector3 outward = new Vector3(vertices[i].x, vertices[i].y, 0);
			Assert.True(Mathf.Abs(outward.magnitude - 5) < 1e-4f);
			Assert.True((normals[i] - outward / 5).magnitude < 1e-4f);
		}
		// The start cap faces back out of the tube's start, the end cap forward out of its end.
		for(int i = 0; i < 7; i++)
		{
			Assert.Equal(Vector3.back, normals[5 * 7 + 5 * 2 + i]);
			Assert.Equal(Vector3.forward, normals[5 * 7 + 5 * 2 + 7 + i]);
		}
	}

	static UVMap TwoSets()
	{
		return new UVMap(new UVData(true), new UVData(true));
	}
}
