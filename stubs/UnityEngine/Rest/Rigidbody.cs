// Stand-in for the Unity engine (4.x): Rigidbody. It keeps the values scripts set; on each fixed
// step the physics stand-in (Physics.cs) moves it by its velocity and angular velocity.
using System;

namespace UnityEngine
{
	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1,
		Extrapolate = 2
	}

	public sealed class Rigidbody : Component
	{
		[SerializeField] private float m_Mass = 1f;
		[SerializeField] private float m_Drag;
		[SerializeField] private bool m_IsKinematic;
		[SerializeField] private bool m_UseGravity = true;
		[SerializeField] private RigidbodyInterpolation m_Interpolate;
		[NonSerialized] private Vector3 m_Velocity;
		[NonSerialized] private Vector3 m_AngularVelocity;

		public Rigidbody()
		{
			Physics.Register(this);
		}

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		// Unity clamps a body's spin to its maxAngularVelocity, 7 radians a second by default.
		public Vector3 angularVelocity
		{
			get { return m_AngularVelocity; }
			set { m_AngularVelocity = Physics.ClampMagnitude(value, Physics.MaxAngularVelocity); }
		}

		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public RigidbodyInterpolation interpolation { get { return m_Interpolate; } set { m_Interpolate = value; } }
	}
}
