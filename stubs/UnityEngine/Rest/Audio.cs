// Stand-in for the Unity engine (4.x): AudioSource, AudioClip and AudioListener. Nothing is heard;
// sources keep their settings and whether they were told to play.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioListener : Behaviour
	{
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private bool m_Loop;
		[SerializeField] private bool m_PlayOnAwake = true;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private float m_Pitch = 1f;
		[SerializeField] private float m_MinDistance = 1f;
		[SerializeField] private float m_MaxDistance = 500f;
		[NonSerialized] private bool playing;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Math.Clamp(value, 0f, 1f); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
		public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }

		/// <summary>
		/// Only sets a flag that nothing in this stub clears, whereas in Unity a non-looping source
		/// stops playing when its clip ends.
		/// </summary>
		public void Play() { playing = true; }
	}
}
