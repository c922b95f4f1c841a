/*
 * Builds a tree from 400 track points and checks, for 300 seeded random queries, that the index it
 * returns is as close as the closest point found by a brute-force scan.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackPointTreeTests
{
	/// <summary>
	/// Each coordinate is drawn uniformly between -range and range.
	/// </summary>
	static Vector3 RandomVector(System.Random random, float range)
	{
		return new Vector3((float)(random.NextDouble() * 2 - 1) * range, (float)(random.NextDouble() * 2 - 1) * range, (float)(random.NextDouble() * 2 - 1) * range);
	}

	// Half the points lie on a flat ring (equal heights, like a level track), half are scattered.
	[Fact]
	public void FindNearestAgreesWithTheNearestPoint()
	{
		System.Random random = new System.Random(7);
		TrackPointInfo[] points = new TrackPointInfo[400];
		for (int i = 0; i < points.Length; i++)
		{
			float angle = i * 0.05f;
			Vector3 position = i % 2 == 0 ? new Vector3(Mathf.Cos(angle) * 80, 0, Mathf.Sin(angle) * 80) : RandomVector(random, 100);
			points[i] = new TrackPointInfo(0, i, 0, 0, position, Vector3.forward, Vector3.up);
		}

		TrackPointTree tree = TrackPointTree.MakeFromPoints(points);

		for (int q = 0; q < 300; q++)
		{
			Vector3 query = RandomVector(random, 120);
			float nearest = points.Min(p => (p.position - query).sqrMagnitude);
			// Squared distances are compared rather than indices, so a tie between equally near
			// points still passes.
			Assert.Equal(nearest, (points[tree.FindNearest(query)].position - query).sqrMagnitude);
		}
	}
}
