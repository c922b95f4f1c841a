// Stand-in for the Unity engine (4.x): Time, simulated: each frame advances by EngineHost.frameStep of
// unscaled time, times Time.timeScale of game time, so runs repeat exactly.
namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f, fixedStep = 0.02f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		// The engine's unscaled frame time: the NGUI stand-in's tweens and the accelerometer read it.
		internal static float unscaledDeltaTime { get; set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }

		public static float timeScale
		{
			get { return scale; }
			set
			{
				if (value < 0f)
					Debug.LogError("Time.timeScale can't be negative.");
				else
					scale = value;
			}
		}
	}
}
