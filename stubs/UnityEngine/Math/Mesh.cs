// Stand-in for the engine (UnityEngine.Mesh): stores the vertex arrays and triangles; the array properties
// hand out copies, as the engine's do, and normals/bounds are really recalculated.
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector4[] m_Tangents = new Vector4[0];
		private Vector2[] m_UV = new Vector2[0];
		private Vector2[] m_UV2 = new Vector2[0];
		private Color[] m_Colors = new Color[0];
		private int[] m_Triangles = new int[0];
		private Bounds m_Bounds;
		private bool m_Dynamic;

		public Mesh() { }

		public int vertexCount { get { return m_Vertices.Length; } }

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				value = value ?? new Vector3[0];
				for (int i = 0; i < m_Triangles.Length; i++)
				{
					if (m_Triangles[i] >= value.Length)
					{
						Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
						return;
					}
				}
				int count = value.Length;
				m_Vertices = (Vector3[])value.Clone();
				// Channels already present follow the new vertex count (new entries are zero).
				Fit(ref m_Normals, count);
				Fit(ref m_Tangents, count);
				Fit(ref m_UV, count);
				Fit(ref m_UV2, count);
				Fit(ref m_Colors, count);
			}
		}

		private static void Fit<T>(ref T[] channel, int count)
		{
			if (channel.Length != 0 && channel.Length != count) Array.Resize(ref channel, count);
		}

		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { SetChannel(ref m_Normals, value, "normals"); } }
		public Vector4[] tangents { get { return (Vector4[])m_Tangents.Clone(); } set { SetChannel(ref m_Tangents, value, "tangents"); } }
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { SetChannel(ref m_UV, value, "uv"); } }
		// In this engine version uv1 and uv2 are two names of the same (second) texture coordinate set.
		public Vector2[] uv1 { get { return (Vector2[])m_UV2.Clone(); } set { SetChannel(ref m_UV2, value, "uv1"); } }
		public Vector2[] uv2 { get { return (Vector2[])m_UV2.Clone(); } set { SetChannel(ref m_UV2, value, "uv2"); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { SetChannel(ref m_Colors, value, "colors"); } }

		private void SetChannel<T>(ref T[] channel, T[] value, string name)
		{
			if (value == null || value.Length == 0)
			{
				channel = new T[0];
				return;
			}
			if (value.Length != m_Vertices.Length)
			{
				Debug.LogError("Mesh." + name + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
				return;
			}
			channel = (T[])value.Clone();
		}

		// Setting the triangles checks them against the vertices and recalculates the bounds.
		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set
			{
				int[] triangles = value ?? new int[0];
				if (triangles.Length % 3 != 0)
				{
					Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
					return;
				}
				for (int i = 0; i < triangles.Length; i++)
				{
					if (triangles[i] < 0 || triangles[i] >= m_Vertices.Length)
					{
						Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
						return;
					}
				}
				m_Triangles = (int[])triangles.Clone();
				RecalculateBounds();
			}
		}

		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		public void MarkDynamic() { m_Dynamic = true; }

		// Reorders data for the GPU only: nothing to do here.
		public void Optimize() { }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				m_Bounds = new Bounds();
				return;
			}
			Vector3 min = m_Vertices[0], max = m_Vertices[0];
			foreach (Vector3 v in m_Vertices)
			{
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			m_Bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// Each vertex normal is the normalized sum of the face normals of the triangles that use it
		// (area-weighted); vertices are not welded, as in the engine.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}
	}
}
