/*
 * Stores a polyline with a cumulative length table, so that a point can be found by distance along
 * the line. SetPoints copies the points and fills lengths, where lengths[i] is the distance from
 * the first point to point i. GetPointAtDistance binary-searches that table through
 * GetIndexBeforeDistance and interpolates within the segment it finds.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PolyLine
{
	[SerializeField] protected float totalLength;
	[SerializeField] protected List<Vector3> points = new List<Vector3>();
	[SerializeField] protected List<float> lengths = new List<float>();

	public PolyLine()
	{

	}

	public int PointCount
	{
		get{
			return points.Count;
		}
	}

	public float CurveLength
	{
		get{
			return totalLength;
		}
	}

	public void SetPoints(List<Vector3> points)
	{
		this.points = new List<Vector3>(points);

		lengths = new List<float>();
		float distance = 0f;

		// SetPoints needs at least one point, because an empty list throws here.
		Vector3 currentPoint = points[0];
		Vector3 lastPoint = currentPoint;

		lengths.Add(distance);

		for(var i = 1; i < points.Count; ++i)
		{
			lastPoint = currentPoint;
			currentPoint = points[i];

			distance += (currentPoint-lastPoint).magnitude;

			lengths.Add(distance);
		}

		totalLength = distance;
	}

	public List<Vector3> GetPoints()
	{
		return new List<Vector3>(points);
	}

	public List<float> GetDistances()
	{
		return new List<float>(lengths);
	}

	public Vector3 GetPointAtDistance(float distance)
	{
		int i = GetIndexBeforeDistance(distance);

		if(i == points.Count-1)
			return points.GetLast();

		float indexDist = lengths[i];
		// With lengths 0, 3, 7 and a distance of 5, i is 1 and lerp is (5-3)/(7-3) = 0.5. A
		// negative distance gives i = 0 and a negative lerp, which Vector3.Lerp clamps to
		// points[0].
		float lerp = (distance-indexDist)/(lengths[i+1]-indexDist);

		return Vector3.Lerp(points[i], points[i+1], lerp);
	}

	public float GetDistanceAtIndex(int index)
	{
		return lengths[index];
	}

	public int GetIndexBeforeDistance(float distance, int startIndex = -1, int endIndex = -1)
	{
		float dist = distance;

		startIndex = startIndex < 0 ? 0 : startIndex;
		endIndex = endIndex < 1 ? lengths.Count-1 : endIndex;

		while(startIndex <= endIndex)
		{
			int midIndex = (startIndex+endIndex)/2;

			if(lengths[midIndex] < dist)
				startIndex = midIndex+1;
			else if(lengths[midIndex] > dist)
			{
				if(midIndex == 0)
					return 0;
				else if(lengths[midIndex-1] < dist)
					return midIndex-1;
				endIndex = midIndex-1;
			}else if(object.Equals(lengths[midIndex], dist))
				return midIndex;
		}

		// Reached when distance exceeds every entry. With lengths 0, 3, 7 and a distance of 10,
		// startIndex ends at 3, so the method returns 2, the last index.
		return Mathf.Max(0, startIndex-1);
	}
}
