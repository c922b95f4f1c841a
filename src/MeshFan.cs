using UnityEngine;

/// <summary>
/// Mesh Structure with a central vertex with surrounding vertices around 
/// </summary>
public class MeshFan: MeshData
{
    public MeshFan() {

    }

    public void Triangulate(TriangleWinding? winding = null)
    {
        this.InitTriangulation(winding);

        // Vertex 0 is the hub. With fewer than three vertices no triangle is added.
        for (int i = 1, c = this.VertexCount - 1; i < c; i++) {
            this.AddTriangle(0, i, i + 1);
        }
    }
}
