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
		public static void Log(object message, Object context) { Log(message); }

		public static void LogWarning(object message) { Console.WriteLine("WARNING: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }

		public static void LogError(object message) { Console.WriteLine("ERROR: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }

		public static void LogException(Exception exception)
		{
			Console.WriteLine("ERROR: " + (exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message));
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }

		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
	}
}
