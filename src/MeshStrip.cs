/*
 * Treats the vertices as consecutive pairs along a strip and joins each pair to the next with a
 * quad. It adds two UVs per pair, at v=0 and v=1, at the pair's position along the strip.
 */
using UnityEngine;

/// <summary>
/// The Standard
/// </summary>
public class MeshStrip : MeshData
{
    public MeshStrip() {

    }

    public void Triangulate( UVMap uvMap, TriangleWinding? winding = null )
    {
        this.InitTriangulation(winding);

        int vertexIndex = 0;
        int vertexOffset = 0;
        // Six vertices give three pairs and the quads (0,1,2,3) and (2,3,4,5); an odd last vertex
        // is left out.
        int halfCount = VertexCount / 2;
        int lastIndex = halfCount - 1;

        while (vertexIndex < halfCount) {
            if (vertexIndex < lastIndex)
                this.AddQuad(vertexOffset, vertexOffset + 1, vertexOffset + 2, vertexOffset + 3);

            CaculateUVs(uvMap, vertexIndex.PercentageOf(lastIndex));
            vertexIndex += 1;
            vertexOffset += 2;
        }

        this.ApplyUVMap(uvMap);
    }

    private void CaculateUVs( UVMap uvMap, float t )
    {
	    if(uvMap)
            foreach (var uv in uvMap) {
                if (uv.enabled) {
                    var _t = Winding.ApplyForUV(t);
                    // UVs are appended without clearing, so enabled channels must start empty and
                    // the vertex count must be even, or the count check in ApplyUVMap throws.
                    uv.UVs.Add(uv.GetUV(_t, 0));
                    uv.UVs.Add(uv.GetUV(_t, 1));
                }
            }
    }
}
