using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Polyline of transforms with cumulative lengths, sampled by distance along it.
/// </summary>
[System.Serializable]
public class DirectionalLine
{
	[SerializeField] protected float totalLength = 0;
	[SerializeField] protected List<SimpleTransform> points = new List<SimpleTransform>();
	[SerializeField] protected List<float> lengths = new List<float>();	// length at point between point i-1 to point i
	
	public DirectionalLine ()
	{
	}
	
	public float CurveLength { get { return totalLength; } }
	
	public void SetPoints(List<SimpleTransform> points)
	{
		this.points = new List<SimpleTransform>(points);
		
		// lengths[i] is the distance from points[0] to points[i]. Points at x = 0, 3, 7 give 0, 3,
		// 7, and totalLength 7.
		lengths = new List<float>();
		
		float currLength = 0;
		// An empty list throws here, since points[0] is read.
		SimpleTransform prev = points[0];
		SimpleTransform curr = prev;
		lengths.Add(currLength);
		
		for(int i = 1; i < points.Count; i++)
		{
			// prev ends up as the newer point; each step adds one gap between consecutive points.
			curr = prev;
			prev = points[i];
			currLength += (prev.position - curr.position).magnitude;
			lengths.Add(currLength);
		}
		
		totalLength = currLength;
	}
	
	public int Count
	{
		get { return points.Count; }
	}
	
	/// <summary>
	/// A new list, so adding or removing entries leaves the stored one unchanged.
	/// </summary>
	public List<SimpleTransform> GetPoints()
	{
		return new List<SimpleTransform>(points);
	}
	
	public SimpleTransform GetPointAtDistance(float distance)
	{
		int index = GetIndexBeforeDistance(distance);
		if (index == points.Count - 1) // We are past the last point of the list
			return points.GetLast();
			
		float currLength = lengths[index];
		// Neighbouring points must be distinct so this span is non-zero.
		float t = (distance - currLength) / (lengths[index+1] - currLength); // parameter t is the interpolation parameter to be used for interpolation between current and next points.
		return SimpleTransform.Lerp(points[index], points[index + 1], t);
	}
	
	public SimpleTransform GetPointAtTime(float time)
	{
		// time is clamped to 0..1 and maps to that fraction of the total length.
		return GetPointAtDistance(Mathf.Clamp01(time) * totalLength);
	}

	// Using bisect search. This assumes that no two points are placed at the same spot.
	protected int GetIndexBeforeDistance(float distance, int startIndex = -1, int endIndex = -1)
	{
		// Returns the last index whose length is at or below distance, 0 before the start and the
		// last index past the end. Lengths 0, 3, 7 with distance 5 give 1.
		float value = distance;
		startIndex = startIndex < 0 ? 0 : startIndex;
		// An endIndex below 1 means search to the end of the list.
		endIndex = endIndex < 1 ? lengths.Count - 1 : endIndex;

		while (startIndex <= endIndex)
		{
			int mid = (endIndex + startIndex) >> 1;
			if (lengths[mid] < value)
				startIndex = mid + 1;
			else if (lengths[mid] > value)
			{
				if (mid == 0)
					return 0;
				else if (lengths[mid - 1] < value)
					return mid - 1;

				endIndex = mid - 1;
			}
			else if (object.Equals(lengths[mid], value))
				return mid;
		}
		return Mathf.Max(0, startIndex - 1);
	}
}
