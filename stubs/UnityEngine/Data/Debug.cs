// Stand-in for the engine (UnityEngine.Debug): log lines go to standard output, one line per call;
// the debug drawing calls draw nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message) { Console.WriteLine(Text(message)); }

		public static void LogWarning(object message) { Console.WriteLine("WARNING: " + Text(message)); }

		public static void LogError(object message) { Console.WriteLine("ERROR: " + Text(message)); }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
	}
}
