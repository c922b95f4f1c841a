// Stand-in for the Unity engine (4.x): Animation and AnimationClip. Nothing moves; a played clip
// counts as playing for its length of game time.
using System;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		// Read-only in the engine, which measures the clip's keys: the host gives its placeholder clips a length.
		public float length { get; set; }
	}

	public sealed class Animation : Behaviour
	{
		[SerializeField] private AnimationClip m_Animation;
		[NonSerialized] private bool playing;
		[NonSerialized] private float playStart;
		[NonSerialized] private float playLength;

		public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }

		public bool isPlaying { get { return playing && Time.time - playStart < playLength; } }

		// Plays the clip of that name; the length is known when it is the default clip.
		public bool Play(string animation)
		{
			playing = true;
			playStart = Time.time;
			playLength = m_Animation != null && m_Animation.name == animation ? m_Animation.length : 0f;
			return true;
		}

		public void Stop() { playing = false; }
	}
}
