// Stand-in for the Unity engine (4.x): Collision (what OnCollisionEnter/Stay/Exit receive) and
// RaycastHit (what Physics.Raycast reports).
using System;

namespace UnityEngine
{
	public class Collision
	{
		internal Collision(Collider collider, Vector3 relativeVelocity)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
		}

		// The other collider, and the velocity of this body relative to it.
		public Collider collider { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
	}

	public struct RaycastHit
	{
		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			this.collider = collider;
			this.point = point;
			this.normal = normal;
			this.distance = distance;
		}

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; private set; }
	}
}
