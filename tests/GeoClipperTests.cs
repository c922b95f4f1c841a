/*
 * Checks GeoClipper's triangle clipping against the plane y = 0 for each case: a triangle wholly
 * below is culled, one wholly above comes back as its own three vertices, one corner below gives
 * two triangles, and two corners below give one smaller triangle. The output winding must match
 * the input's each time. The clipper is used through static members, so each test sets the plane
 * first and reads results from the shared triangleClipData array.
 */
using UnityEngine;
using Xunit;

// GeoClipper keeps the side of its plane that the normal points to (here y >= 0).
public class GeoClipperTests
{
	static VertexData V(float x, float y, int index)
	{
		return new VertexData(x, y, 0, index);
	}

	static void ClipAbove()
	{
		GeoClipper.clipPlane = Vector3.up;
		GeoClipper.planeDelta = 0f;
	}

	/// <summary>
	/// Twice the signed area in the xy plane. Its sign gives the winding, so two triangles wind
	/// alike when the product of their values is positive.
	/// </summary>
	static float Winding(VertexData a, VertexData b, VertexData c)
	{
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	[Fact]
	public void TriangleBelowPlaneIsCulled()
	{
		ClipAbove();
		Assert.Equal(TriangleClipResult.Culled, GeoClipper.ClipTrianglePlane(V(0, -1, 0), V(1, -2, 1), V(-1, -2, 2)));
	}

	[Fact]
	public void TriangleAbovePlaneIsKept()
	{
		ClipAbove();
		VertexData a = V(0, 1, 0), b = V(1, 2, 1), c = V(-1, 2, 2);

		Assert.Equal(TriangleClipResult.Triangle, GeoClipper.ClipTrianglePlane(a, b, c));
		Assert.Same(a, GeoClipper.triangleClipData[0]);
		Assert.Same(b, GeoClipper.triangleClipData[1]);
		Assert.Same(c, GeoClipper.triangleClipData[2]);
	}

	[Fact]
	public void OneCornerBelowGivesQuadInInputWinding()
	{
		ClipAbove();
		VertexData a = V(0, -1, 0), b = V(1, 1, 1), c = V(-1, 1, 2);

		Assert.Equal(TriangleClipResult.ConvexQuad, GeoClipper.ClipTrianglePlane(a, b, c));

		VertexData[] d = GeoClipper.triangleClipData;
		// The two cut points sit halfway along AB and CA, and take A's index.
		Assert.Equal(new Vector3(0.5f, 0, 0), d[0].xyz);
		Assert.Equal(0, d[0].index);
		Assert.Same(b, d[1]);
		Assert.Same(c, d[2]);
		Assert.Equal(new Vector3(-0.5f, 0, 0), d[3].xyz);
		Assert.Equal(0, d[3].index);
		Assert.Same(d[0], d[4]);
		Assert.Same(c, d[5]);

		float inputWinding = Winding(a, b, c);
		Assert.True(inputWinding * Winding(d[0], d[1], d[2]) > 0);
		Assert.True(inputWinding * Winding(d[3], d[4], d[5]) > 0);
	}

	[Fact]
	public void TwoCornersBelowGivesSmallerTriangle()
	{
		ClipAbove();
		VertexData a = V(0, -1, 0), b = V(2, -1, 1), c = V(1, 1, 2);

		Assert.Equal(TriangleClipResult.Triangle, GeoClipper.ClipTrianglePlane(a, b, c));

		VertexData[] d = GeoClipper.triangleClipData;
		// A(0,-1) to C(1,1) crosses y = 0 halfway, at (0.5,0), and B(2,-1) to C crosses at
		// (1.5,0).
		Assert.Equal(new Vector3(0.5f, 0, 0), d[0].xyz);
		Assert.Equal(new Vector3(1.5f, 0, 0), d[1].xyz);
		Assert.Same(c, d[2]);
		Assert.True(Winding(a, b, c) * Winding(d[0], d[1], d[2]) > 0);
	}
}
