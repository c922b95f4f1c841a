// Stand-in for the Unity engine (4.x): Input, read from what the host set through EngineHost
// (keys, the device's tilt). A key's "down" lasts the one frame it went down in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public struct AccelerationEvent
	{
		public Vector3 acceleration { get; internal set; }
		public float deltaTime { get; internal set; }
	}

	public class Gyroscope
	{
		internal Gyroscope() { }
		public bool enabled { get; set; }
		public Vector3 gravity { get; internal set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static readonly Gyroscope gyroscope = new Gyroscope();
		static Vector3 accel = Vector3.zero;
		static bool hasAccelerometer;

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && keys.Add(key))
				keysDown.Add(key);
			else if (!down)
				keys.Remove(key);
		}

		internal static void SetAcceleration(Vector3 value) { accel = value; hasAccelerometer = true; }
		internal static void EndFrame() { keysDown.Clear(); }

		internal static void Reset()
		{
			keys.Clear();
			keysDown.Clear();
			accel = Vector3.zero;
			hasAccelerometer = false;
			gyroscope.enabled = false;
			gyroscope.gravity = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		// "Horizontal"/"Vertical" from the arrow and WASD keys, as the default input settings.
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal")
				return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
			if (axisName == "Vertical")
				return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
			return 0f;
		}

		static float Pair(KeyCode a, KeyCode b) { return keys.Contains(a) || keys.Contains(b) ? 1f : 0f; }

		// One reading a frame once the host has given the device a tilt; none before (no accelerometer).
		public static AccelerationEvent[] accelerationEvents
		{
			get
			{
				return hasAccelerometer
					? new[] { new AccelerationEvent { acceleration = accel, deltaTime = Time.unscaledDeltaTime } }
					: new AccelerationEvent[0];
			}
		}

		public static int accelerationEventCount { get { return hasAccelerometer ? 1 : 0; } }

		internal static Gyroscope Gyro { get { return gyroscope; } }
		public static Gyroscope gyro { get { return gyroscope; } }
	}
}
