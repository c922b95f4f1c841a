// Stand-in for the Unity engine (4.x): Camera. Nothing is drawn; it keeps its settings and maps
// between world and viewport with a perspective projection through its transform and the screen's
// aspect.
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField] private float m_FieldOfView = 60f;

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }

		private float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// The viewport point (0..1 across the view, z the distance in front of the camera) in the world.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float halfHeight = MathF.Tan(m_FieldOfView * 0.5f * MathF.PI / 180f) * position.z;
			float halfWidth = halfHeight * Aspect;
			return t.position + t.forward * position.z
				+ t.right * ((position.x * 2f - 1f) * halfWidth)
				+ t.up * ((position.y * 2f - 1f) * halfHeight);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float z = Vector3.Dot(d, t.forward);
			float halfHeight = MathF.Tan(m_FieldOfView * 0.5f * MathF.PI / 180f) * z;
			float halfWidth = halfHeight * Aspect;
			if (halfHeight == 0f)
				return new Vector3(0.5f, 0.5f, z);
			return new Vector3(0.5f + Vector3.Dot(d, t.right) / (2f * halfWidth), 0.5f + Vector3.Dot(d, t.up) / (2f * halfHeight), z);
		}
	}
}
