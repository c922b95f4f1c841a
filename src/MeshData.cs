/*
 * Holds a list of vertices and a flat triangle index list with three indices per triangle.
 * Subclasses fill it through InitTriangulation, AddTriangle/AddQuad and ApplyUVMap before
 * BuildMesh copies everything into a Unity Mesh. Winding is read as each triangle is added, so it
 * must be set before triangulating. Combine merges several instances by appending their vertices
 * and shifting their indices.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// MeshData class containing vertex data and helper methods
/// </summary>
public class MeshData
{
    public MeshData() {
        Vertices = new List<Vertex>();
        Triangles = new List<int>();
    }

    public List<Vertex> Vertices { get; protected set; }
    public List<int> Triangles { get; protected set; }

    /// <summary>
    /// Each Has* check needs every vertex to carry the value, so one missing value drops that whole
    /// channel from BuildMesh. An empty vertex list reports true.
    /// </summary>
    public bool HasNormals { get { return Vertices.All(p => p.normal.HasValue); } }
    public bool HasTangents { get { return Vertices.All(p => p.tangent.HasValue); } }
    public bool HasColors { get { return Vertices.All(p => p.color.HasValue); } }

    public bool HasUV0 { get { return Vertices.All(p => p.uv0.HasValue); } }
    public bool HasUV1 { get { return Vertices.All(p => p.uv1.HasValue); } }
    public bool HasUV2 { get { return Vertices.All(p => p.uv2.HasValue); } }

    public bool HasBeenTriangulated { get { return Triangles.Count > 0; } }

    public int VertexCount { get { return Vertices.Count; } }

    public Vertex this[int index] {
        get {
            return Vertices[index];
        }
    }

    private TriangleWinding winding;
    public TriangleWinding Winding {
        get {
            return winding;
        }
        // The value is stored even when triangles exist; those triangles keep their old order, and
        // only triangles added afterwards follow the new winding.
        set {
            if (HasBeenTriangulated)
                Debug.LogWarning("Winding changed but Mesh has already been triangulated.");

            winding = value;
        }
    }

    public void Add( Vertex point )
    {
        Vertices.Add( point );
    }

    protected void AddTriangle( int a, int b, int c )
    {
        // Clockwise keeps a,b,c; any other value stores c,b,a, so triangle (0,1,2) is stored as
        // 2,1,0.
        if (winding == TriangleWinding.Clockwise) {
            Triangles.Add(a);
            Triangles.Add(b);
            Triangles.Add(c);
        } else { //Default to counterClockwise
            Triangles.Add(c);
            Triangles.Add(b);
            Triangles.Add(a);
        }
    }

    protected void AddQuad( int a, int b, int c, int d )
    {
        // The two triangles share edge b-c: for the grid quad (0,3,1,4) this gives triangles
        // (0,3,1) and (1,3,4).
        AddTriangle(a, b, c);
        AddTriangle(c, b, d);
    }

    protected void ApplyUVMap( UVMap uvMap )
    {
        if (!uvMap)
            return;

        // Only enabled channels are compared, and each must hold exactly one UV per vertex.
        // Otherwise the counts are logged and an InvalidOperationException is thrown before any
        // vertex is changed.
        if (uvMap.uv0.enabled && this.VertexCount != uvMap.uv0.UVs.Count
            || uvMap.uv1.enabled && this.VertexCount != uvMap.uv1.UVs.Count
            || uvMap.uv2.enabled && this.VertexCount != uvMap.uv2.UVs.Count) {
            Debug.Log(string.Format("uv0:{0} uv1:{1} uv2:{2} -- Vertex Count = {3}", uvMap.uv0.UVs.Count, uvMap.uv1.UVs.Count, uvMap.uv2.UVs.Count, VertexCount));
            throw new System.InvalidOperationException("Cannot Apply UV Map unless the UV counts match");
        }

        // Assigning through Vertices[i] changes the stored object itself, because Vertex is a
        // reference type here.
        for (int i = 0; i < VertexCount; i++) {
            if (uvMap.uv0.enabled) 
                Vertices[i].uv0 = uvMap.uv0[i];
            if (uvMap.uv1.enabled)
                Vertices[i].uv1 = uvMap.uv1[i];
            if (uvMap.uv2.enabled)
                Vertices[i].uv2 = uvMap.uv2[i];
        }
    }

    protected void CheckForExistingTriangulation()
    {
        if (this.HasBeenTriangulated) {
            Debug.LogWarning("Attempting to Triangulate mesh data but triangle indices have already been defined.\nClearing previous indices. This is probably not intended behaviour. ");
            Triangles.Clear();
        }
    }

    public Mesh BuildMesh( Transform transform, BuildMeshOptions options = BuildMeshOptions.None )
    {
        // Positions are overwritten in place with local-space values, so calling this twice
        // converts them a second time.
        foreach (var v in Vertices) {
            v.position = transform.InverseTransformPoint(v.position);
        }

        return BuildMesh(options);
    }

    public Mesh BuildMesh( BuildMeshOptions options = BuildMeshOptions.None )
    {
        Mesh m = new Mesh();

        if (options.HasFlag(BuildMeshOptions.MarkDynamic))
            m.MarkDynamic();

        m.vertices = Vertices.Select(p => p.position).ToArray();

        if (HasColors)
            m.colors = Vertices.Select(p => p.color.Value).ToArray();

        if (HasNormals)
            m.normals = Vertices.Select(p => p.normal.Value).ToArray();

        if (HasTangents)
            m.tangents = Vertices.Select(p => p.tangent.Value).ToArray();

        if (HasUV0)
            m.uv = Vertices.Select(p => p.uv0.Value).ToArray();

        if (HasUV1)
            m.uv1 = Vertices.Select(p => p.uv1.Value).ToArray();

        if (HasUV2)
            m.uv2 = Vertices.Select(p => p.uv2.Value).ToArray();

        m.triangles = Triangles.ToArray();


        if (options.HasFlag(BuildMeshOptions.CalculateBounds))
            m.RecalculateBounds();
        // RecalculateNormals replaces any normals copied from the vertices above.
        if (options.HasFlag(BuildMeshOptions.CalculateNormals))
            m.RecalculateNormals();
        if (options.HasFlag(BuildMeshOptions.Optimize))
            m.Optimize();

        return m;
    }

    protected void InitTriangulation( TriangleWinding? winding = null )
    {
        // On a plain MeshData this only logs an error, and execution continues.
        if (this.GetType() == typeof(MeshData))
            Debug.LogError("MeshData does not impliment triangulation details, this should only be called on subclasses");

        if (this.HasBeenTriangulated) {
            Debug.LogWarning("Attempting to Triangulate mesh data but triangle indices have already been defined.\nClearing previous indices. This is probably not intended behaviour. ");
            Triangles.Clear();
        }

        // Winding is assigned after the triangles are cleared, so the setter's
        // already-triangulated warning does not fire.
        if (winding != null)
            this.Winding = winding.Value;
    }
    
    public static MeshData Combine( params MeshData[] data )
    {
        if (data == null)
            return null;

        // A single element is returned as is, not copied, while an empty array yields a new empty
        // MeshData.
        if (data.Length == 1)
            return data[0];

        MeshData combined = new MeshData();
        int indexOffset = 0;

        foreach( var md in data) {
            combined.Vertices.AddRange(md.Vertices);

            foreach (var i in md.Triangles) {
                combined.Triangles.Add(indexOffset + i);
            }

            // Each mesh's indices are shifted by the vertex counts before it: if the first mesh
            // has 4 vertices, the second mesh's index 0 becomes 4. Vertex objects are shared, not
            // copied.
            indexOffset += md.VertexCount;
        }


        return combined;
    }

    static IList<Vector2> PadUVs( int count )
    {
        return new List<Vector2>().Fill(Vector2.zero, count);
    }
}
