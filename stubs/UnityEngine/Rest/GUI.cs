// Stand-in for the Unity engine (4.x): the immediate-mode GUI (GUI, GUILayout, GUILayoutOption,
// GUIStyle). Nothing is laid out or drawn: labels and buttons are written to EngineHost.guiLines
// ("text" and "[text]"), and a button reports a click when the host named its text in
// EngineHost.pendingGuiClick.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public static Color backgroundColor { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static Color contentColor { get; set; } = new Color(1f, 1f, 1f, 1f);

		internal static void AddLabel(string text)
		{
			EngineHost.guiLines.Add(text ?? string.Empty);
		}

		internal static bool AddButton(string text)
		{
			text = text ?? string.Empty;
			EngineHost.guiLines.Add("[" + text + "]");
			if (EngineHost.pendingGuiClick != null && EngineHost.pendingGuiClick == text)
			{
				EngineHost.pendingGuiClick = null;
				return true;
			}
			return false;
		}
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	[Serializable]
	public sealed class GUIStyle
	{
		public GUIStyle() { }

		// A style named in the skin, such as "box".
		public static implicit operator GUIStyle(string str) { return new GUIStyle(); }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.AddLabel(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.AddLabel(text); }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.AddButton(text); }
	}
}
