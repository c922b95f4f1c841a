using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// k-d tree over the track's sampled points, answering which point lies nearest a position. It is
/// kept as two arrays in tree order: the middle entry of each range is the node, split on x, y and
/// z in turn by depth, with the smaller half before it and the larger after. Plain arrays, so it
/// serializes with the track.
/// </summary>
[Serializable]
public class TrackPointTree
{
	[SerializeField]
	Vector3[] positions;

	// Index into the track's points of each entry of positions.
	[SerializeField]
	int[] indices;

	public static TrackPointTree MakeFromPoints(TrackPointInfo[] points)
	{
		TrackPointTree tree = new TrackPointTree();
		tree.indices = new int[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			tree.indices[i] = i;
		}

		tree.Build(points, 0, points.Length, 0);

		tree.positions = new Vector3[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			tree.positions[i] = points[tree.indices[i]].position;
		}
		return tree;
	}

	void Build(TrackPointInfo[] points, int start, int end, int axis)
	{
		if (end - start < 2)
		{
			return;
		}

		Array.Sort(indices, start, end - start, Comparer<int>.Create((a, b) => points[a].position[axis].CompareTo(points[b].position[axis])));

		int middle = (start + end) / 2;
		Build(points, start, middle, (axis + 1) % 3);
		Build(points, middle + 1, end, (axis + 1) % 3);
	}

	/// <summary>
	/// The index in the track's points of the point nearest position, or -1 for an empty tree.
	/// </summary>
	public int FindNearest(Vector3 position)
	{
		if (indices == null || indices.Length == 0)
		{
			return -1;
		}

		int best = 0;
		float bestSqrDistance = float.MaxValue;
		Search(position, 0, indices.Length, 0, ref best, ref bestSqrDistance);
		return indices[best];
	}

	void Search(Vector3 position, int start, int end, int axis, ref int best, ref float bestSqrDistance)
	{
		if (start >= end)
		{
			return;
		}

		int middle = (start + end) / 2;
		float sqrDistance = (positions[middle] - position).sqrMagnitude;
		if (sqrDistance < bestSqrDistance)
		{
			bestSqrDistance = sqrDistance;
			best = middle;
		}

		// The half on the position's side first; the other only if the splitting plane is nearer
		// than the best point found so far.
		float offset = position[axis] - positions[middle][axis];
		int next = (axis + 1) % 3;
		if (offset < 0)
		{
			Search(position, start, middle, next, ref best, ref bestSqrDistance);
			if (offset * offset < bestSqrDistance)
			{
				Search(position, middle + 1, end, next, ref best, ref bestSqrDistance);
			}
		}
		else
		{
			Search(position, middle + 1, end, next, ref best, ref bestSqrDistance);
			if (offset * offset < bestSqrDistance)
			{
				Search(position, start, middle, next, ref best, ref bestSqrDistance);
			}
		}
	}
}
