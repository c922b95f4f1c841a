/*
 * Tests whether an axis-aligned box, given by center and half-size, overlaps a triangle, using the
 * separating axis theorem. Test shifts the triangle into box-centered space and tries nine
 * edge-cross axes, then the three box axes through MinMax, then the triangle's plane through
 * PlaneAABBOverlap. It returns false at the first separating axis and true only if none separates.
 * All comparisons are strict, so shapes that merely touch count as overlapping.
 */
using UnityEngine;

internal static class AABBTriangle {

	/// <summary>
	/// Example: 3, -1, 2 gives min -1 and max 3.
	/// </summary>
	static void MinMax(float x0, float x1, float x2, out float min, out float max) {
		min = max = x0;
		if (x1 < min)
			min = x1;
		if (x1 > max)
			max = x1;
		if (x2 < min)
			min = x2;
		if (x2 > max)
			max = x2;
	}

	// returns false if box is outside of the plane 
	static bool PlaneAABBOverlap(Vector3 normal, Vector3 vertex, Vector3 boundsMax) {
		// For each axis, the sign of the normal component decides which side of the half-size
		// gives a, the corner lowest along the normal, and b, the highest; both are taken relative
		// to vertex.
		Vector3 a,b; // ClosestBoundsPoint (-boundsMax) and FarthestBoundsPoint (boundsMax) tested against the plane
		float temp;
		temp = vertex.x; 
		if (normal.x > 0) {
			a.x = -boundsMax.x - temp;
			b.x = boundsMax.x - temp;
		} else {
			a.x = boundsMax.x - temp;
			b.x = -boundsMax.x - temp;
		}

		temp = vertex.y; 
		if (normal.y > 0) {
			a.y = -boundsMax.y - temp;
			b.y = boundsMax.y - temp;
		} else {
			a.y = boundsMax.y - temp;
			b.y = -boundsMax.y - temp;
		}

		temp = vertex.z; 
		if (normal.z > 0) {
			a.z = -boundsMax.z - temp;
			b.z = boundsMax.z - temp;
		} else {
			a.z = boundsMax.z - temp;
			b.z = -boundsMax.z - temp;
		}

		// If even the lowest corner lies strictly above the plane, the whole box is on one side.
		if (Vector3.Dot(normal, a) > 0)
			return false;
		// This also covers the case where a is above and b is below as well
		if (Vector3.Dot(normal, b) >= 0)
			return true;

		return false;
	}

	/// <summary>
	/// Only triangle[0] to triangle[2] are read. After subtracting boundsCenter, each test compares
	/// a projected range with plus or minus a box radius.
	/// </summary>
	public static bool Test(Vector3 boundsCenter, Vector3 boundsHalfSize, Vector3[] triangle) {
		Vector3 v0 = triangle[0] - boundsCenter;
		Vector3 v1 = triangle[1] - boundsCenter;
		Vector3 v2 = triangle[2] - boundsCenter;

		// compute triangle edges
		Vector3 e0 = v1 - v0;
		Vector3 e1 = v2 - v1;
		Vector3 e2 = v0 - v2;

		float min;
		float max;
		float p0, p1, p2;
		float p; // Projection radius

		// The box radius on an edge-cross axis sums each half-size weighted by the absolute value
		// of an edge component.
		float fex = Mathf.Abs(e0.x);
		float fey = Mathf.Abs(e0.y);
		float fez = Mathf.Abs(e0.z);

		// Both ends of e0 project to the same value on its cross axes, so v0 and v2 give the range
		// here.
		p0 = e0.z * v0.y - e0.y * v0.z;
		p2 = e0.z * v2.y - e0.y * v2.z;
		if (p0 < p2) {
			min = p0;
			max = p2;
		} else {
			min = p2;
			max = p0;
		}
		p = fez * boundsHalfSize.y + fey * boundsHalfSize.z;
		if (min > p || max < -p)
			return false;
		p0 = -e0.z * v0.x + e0.x * v0.z;
		p2 = -e0.z * v2.x + e0.x * v2.z;
		if (p0 < p2) {
			min = p0;
			max = p2;
		} else {
			min = p2;
			max = p0;
		}
		p = fez * boundsHalfSize.x + fex * boundsHalfSize.z;
		if (min > p || max < -p)
			return false;
		p1 = e0.y * v1.x - e0.x * v1.y;
		p2 = e0.y * v2.x - e0.x * v2.y;
		if (p2 < p1) {
			min = p2;
			max = p1;
		} else {
			min = p1;
			max = p2;
		}
		p = fey * boundsHalfSize.x + fex * boundsHalfSize.y;
		if (min > p || max < -p)
			return false;

		// For e1, v1 and v2 project alike, so v0 is paired with one of them.
		fex = Mathf.Abs(e1.x);
		fey = Mathf.Abs(e1.y);
		fez = Mathf.Abs(e1.z);
		p0 = e1.z * v0.y - e1.y * v0.z;
		p2 = e1.z * v2.y - e1.y * v2.z;
		if (p0 < p2) {
			min = p0;
			max = p2;
		} else {
			min = p2;
			max = p0;
		}
		p = fez * boundsHalfSize.y + fey * boundsHalfSize.z;
		if (min > p || max < -p)
			return false;
		p0 = -e1.z * v0.x + e1.x * v0.z;
		p2 = -e1.z * v2.x + e1.x * v2.z;
		if (p0 < p2) {
			min = p0;
			max = p2;
		} else {
			min = p2;
			max = p0;
		}
		p = fez * boundsHalfSize.x + fex * boundsHalfSize.z;
		if (min > p || max < -p)
			return false;
		p0 = e1.y * v0.x - e1.x * v0.y;
		p1 = e1.y * v1.x - e1.x * v1.y;
		if (p0 < p1) {
			min = p0;
			max = p1;
		} else {
			min = p1;
			max = p0;
		}
		p = fey * boundsHalfSize.x + fex * boundsHalfSize.y;
		if (min > p || max < -p)
			return false;

		// For e2, v0 and v2 project alike, so v1 supplies the other end.
		fex = Mathf.Abs(e2.x);
		fey = Mathf.Abs(e2.y);
		fez = Mathf.Abs(e2.z);
		p0 = e2.z * v0.y - e2.y * v0.z;
		p1 = e2.z * v1.y - e2.y * v1.z;
		if (p0 < p1) {
			min = p0;
			max = p1;
		} else {
			min = p1;
			max = p0;
		}
		p = fez * boundsHalfSize.y + fey * boundsHalfSize.z;
		if (min > p || max < -p)
			return false;
		p0 = -e2.z * v0.x + e2.x * v0.z;
		p1 = -e2.z * v1.x + e2.x * v1.z;
		if (p0 < p1) {
			min = p0;
			max = p1;
		} else {
			min = p1;
			max = p0;
		}
		p = fez * boundsHalfSize.x + fex * boundsHalfSize.z;
		if (min > p || max < -p)
			return false;
		p1 = e2.y * v1.x - e2.x * v1.y;
		p2 = e2.y * v2.x - e2.x * v2.y;
		if (p2 < p1) {
			min = p2;
			max = p1;
		} else {
			min = p1;
			max = p2;
		}
		p = fey * boundsHalfSize.x + fex * boundsHalfSize.y;
		if (min > p || max < -p)
			return false;
		
		// test the triangle's bounding box
		//triangle bounding box min-max along x-coordinate
		MinMax(v0.x, v1.x, v2.x, out min, out max);
		// Example: half-size x of 1 and vertex x values 2, 3, 4 give min 2 > 1, which separates
		// them.
		if (min > boundsHalfSize.x || max < -boundsHalfSize.x)
			return false;

		//triangle bounding box min-max along y-coordinate
		MinMax(v0.y, v1.y, v2.y, out min, out max);
		if (min > boundsHalfSize.y || max < -boundsHalfSize.y)
			return false;

		//triangle bounding box min-max along z-coordinate
		MinMax(v0.z, v1.z, v2.z, out min, out max);
		if (min > boundsHalfSize.z || max < -boundsHalfSize.z)
			return false;

		// test the box against the triangle's plane, the thirteenth axis
		if (!PlaneAABBOverlap(Vector3.Cross(e0, e1), v0, boundsHalfSize))
			return false;
		// None of the thirteen axes tested separates the shapes.
		return true;
	}
}
