// Stand-in for the Unity engine (4.x): ParticleSystem. Nothing is drawn; it keeps its emission
// settings and whether it was told to play.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField] private float m_EmissionRate = 10f;
		[SerializeField] private bool m_EnableEmission = true;
		[SerializeField] private Color m_StartColor = new Color(1f, 1f, 1f, 1f);
		[NonSerialized] private bool playing;

		public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }
		public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }

		public void Play(bool withChildren = true) { playing = true; }
		public void Stop(bool withChildren = true) { playing = false; }

		// One particle with these values; there is nothing to draw it.
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { }
	}
}
