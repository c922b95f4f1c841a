/*
 * Runs in the editor and rebuilds the attached MeshCollider's mesh once each time updateMesh is
 * set. AutoWeld merges vertices lying within a distance threshold and remaps the triangle indices
 * onto the merged set. Only positions and triangles reach the new mesh. The nested types describe
 * triangles through their three edges, so triangles sharing an edge can record each other as
 * neighbours.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class EdgeExtension : MonoBehaviour {

	public bool updateMesh = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (updateMesh) {
			UpdateMesh();
			// Clearing the flag makes the rebuild run once per toggle rather than every frame.
			updateMesh = false;
		}
	}

	void UpdateMesh() {
		MeshFilter mf = GetComponent<MeshFilter>();
		Mesh originalMesh = mf.sharedMesh;
		Mesh weldedMeshSimple = AutoWeld(originalMesh, 0.1f);
		Debug.Log(string.Format("Vertices Before ({0}) After ({1}) - Triangles Before ({2}) After ({3})", originalMesh.vertexCount, weldedMeshSimple.vertexCount, originalMesh.triangles.Length / 3, weldedMeshSimple.triangles.Length / 3));

		MeshCollider mc = GetComponent<MeshCollider>();
		weldedMeshSimple.name = "Foo";
		mc.sharedMesh = weldedMeshSimple;
	}

	private Mesh AutoWeld(Mesh mesh, float threshold)
	{
		// Example: 0.1 becomes 0.01, compared with squared distances.
		threshold *= threshold; // we talk about squared magnitudes
		
		Vector3[] oldVertices = mesh.vertices;
		List<Vector3> newVertices = new List<Vector3>();
		int i = 0;
		// Each vertex is kept only if no already kept vertex lies within the threshold, so the
		// first vertex of a cluster represents it. The cost grows with old count times kept count.
		foreach (Vector3 vert in oldVertices)
		{
			bool add = true;
			foreach (Vector3 newVertice in newVertices)
			{
				if ( (newVertice - vert).sqrMagnitude <= threshold )
				{
					add = false;
					break;
				}
			}
			
			if (add)
			{
				newVertices.Add(vert);
			}
			i++;
		}
		
		int[] triangles = mesh.triangles;
		for (i = 0; i < triangles.Length; i++)
		{
			for (int j = 0; j < newVertices.Count; j++)
			{
				// The first kept vertex in range always exists: either the vertex itself, or the
				// one that caused it to be dropped.
				if ((newVertices[j] - oldVertices[triangles[i]]).sqrMagnitude <= threshold)
				{
					triangles[i] = j; 
					break;
				}
			}
		}
		
		Mesh newMesh = new Mesh();
		newMesh.vertices = newVertices.ToArray();
		newMesh.triangles = triangles;
		newMesh.RecalculateBounds();
		
		return newMesh;
	}
	
	public class TriangleEdge
	{
		public Edge edge;
		public Triangle triangle;
		public Triangle? otherTriangle;
		
		public TriangleEdge(Edge edge, Triangle triangle, Triangle? otherTriangle = null)
		{
			this.edge = edge;
			this.triangle = triangle;
			this.otherTriangle = otherTriangle;
		}
		
		public static bool CompareEdges(Edge a, Edge b)
		{
			// Ignores direction, so edge (1,2) matches (2,1).
			return (a.a == b.a && a.b == b.b) || (a.b == b.a && a.a == b.b);
		}
	}
	
	public class EdgedTriangle
	{
		public TriangleEdge a;
		public TriangleEdge b;
		public TriangleEdge c;
		
		public EdgedTriangle(TriangleEdge A, TriangleEdge B, TriangleEdge C)
		{
			a = A;
			b = B;
			c = C;
		}

		TriangleEdge this[int index]
		{
			get
			{
				switch (index)
				{
					case 0:
						return a;
					case 1:
						return b;
					case 2:
						return c;
					// Any out-of-range index falls back to a.
					default:
						return a;
				}
			}
		}
		
		public void LinkTriangle(EdgedTriangle et)
		{
			LinkEdges(et.a);
			LinkEdges(et.b);
			LinkEdges(et.c);
		}
		
		public int IndexOf(TriangleEdge e)
		{
			if (TriangleEdge.CompareEdges(this.a.edge, e.edge))
				return 0;
			if (TriangleEdge.CompareEdges(this.b.edge, e.edge))
				return 1;
			if (TriangleEdge.CompareEdges(this.c.edge, e.edge))
				return 2;
			return -1;
		}
		
		bool CompareEdge(TriangleEdge e)
		{
			return TriangleEdge.CompareEdges(a.edge, e.edge) || TriangleEdge.CompareEdges(b.edge, e.edge) || TriangleEdge.CompareEdges(c.edge, e.edge);
		}
		
		void LinkEdges(TriangleEdge edge)
		{
			int index = IndexOf(edge);
			if (index >= 0)
			{
				// When an edge of et matches one of this triangle's edges, each side records the
				// other's triangle.
				this[index].otherTriangle = edge.triangle;
				edge.otherTriangle = this[index].triangle;
			}
		}
	}
	
	public class TriangleList
	{
		private HashSet<EdgedTriangle> triangleList;

		public TriangleList()
		{

		}

		void BuildList(IList<int> triangles)
		{
			triangleList = new HashSet<EdgedTriangle>();
			for (int i = 0; i < triangles.Count; i += 3)
			{
				int a = triangles[i];
				int b = triangles[i + 1];
				int c = triangles[i + 2];
				Triangle t = new Triangle(a, b, c);
				Edge ab = new Edge(a, b);
				Edge bc = new Edge(b, c);
				Edge ca = new Edge(c, a);
				TriangleEdge tab = new TriangleEdge(ab, t);
				TriangleEdge tbc = new TriangleEdge(bc, t);
				TriangleEdge tca = new TriangleEdge(ca, t);
				EdgedTriangle et = new EdgedTriangle(tab, tbc, tca);
				// Every new triangle is linked against all earlier ones, so building takes time
				// quadratic in the triangle count.
				foreach (EdgedTriangle old in triangleList)
				{
					old.LinkTriangle(et);
				}
				triangleList.Add(et);
			}
		}
	}
	
	public struct Edge
	{
		public readonly int a;
		public readonly int b;
		
		public Edge(int A, int B)
		{
			a = A;
			b = B;
		}

		public override bool Equals(System.Object obj)
		{
			// If parameter is null return false.
			if (obj == null)
			{
				return false;
			}

			// If parameter cannot be cast to Edge return false.
			if (!(obj is Edge))
			{
				return false;
			}

			// Return true if the fields match:
			Edge e = (Edge)obj;
			// Unlike CompareEdges, this is order-sensitive, so (1,2) does not equal (2,1).
			return (e.a == a) && (e.b == b);
		}

		public bool Equals(Edge e)
		{
			// If parameter is null return false:
			if ((object)e == null)
			{
				return false;
			}

			// Return true if the fields match:
			return (e.a == a) && (e.b == b);
		}
	}
	
	public struct Triangle
	{
		public int a;
		public int b;
		public int c;
		
		public Triangle(int A, int B, int C)
		{
			a = A;
			b = B;
			c = C;
		}
		
		public override bool Equals(System.Object obj)
		{
			// If parameter is null return false.
			if (obj == null)
			{
				return false;
			}

			// If parameter cannot be cast to Triangle return false.
			if (!(obj is Triangle))
			{
				return false;
			}

			// Return true if the fields match:
			Triangle t = (Triangle)obj;
			// Vertex order matters, so rotated orderings are unequal.
			return a.Equals(t.a) && b.Equals(t.b) && c.Equals(t.c);
		}
	}
	
}
