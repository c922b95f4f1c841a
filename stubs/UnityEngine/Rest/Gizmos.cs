// Stand-in for the Unity engine (4.x): Gizmos, the editor's scene-view drawing. OnDrawGizmos is
// never called here, and the drawing calls draw nothing; colour and matrix are kept.
using System;

namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static Matrix4x4 matrix { get; set; }

		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
