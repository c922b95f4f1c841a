/*
 * Builds a grid of rows by cols vertices stored row by row. It adds one quad for each vertex that
 * has a neighbour to its right and below, and it can generate one UV per vertex for any channel
 * that lacks a full set.
 */
using UnityEngine;


/// <summary>
/// MeshData structure based on a grid of points
/// </summary>
public class MeshPatch: MeshData
{
    #region Members
    public int rows=2;
    public int cols=2;
    #endregion

    #region Methods
    public MeshPatch( int rows, int cols)
    {
        this.rows = rows;
        this.cols = cols;
    }

    public void Triangulate( UVMap uvMap=null, TriangleWinding? winding = null)
    {
        this.InitTriangulation(winding);
    
        int ir=0,ic,iv=0;
        int yMax=rows-1,xMax=cols-1;

        // Enabled channels whose UV count differs from the vertex count are emptied so they can be
        // regenerated below; complete channels are kept.
        if (uvMap) {
            foreach (var uv in uvMap) {
                if (uv.enabled && uv.UVs.Count != VertexCount)
                    uv.ClearUVs();
            }
        }
    
        
        for (; ir<rows; ir++) {
            for (ic = 0; ic < cols; ic++) {
                if (ic<xMax && ir<yMax) {
                    AddQuad(iv, iv + cols, iv + 1, iv + cols + 1);
                }
                
                CaculateUVs(uvMap, ir, ic);
                iv++;
            }
        }

        this.ApplyUVMap(uvMap);
    }
    #endregion

    #region Privates
    void CaculateUVs( UVMap uvMap,  int ir, int ic )
    {
        if (!uvMap)
            return;

        foreach (var uv in uvMap) {
            if (uv.enabled && uv.UVs.Count != this.VertexCount){
                // UVs are added only while a channel is short, so kept channels are not extended
                // and a regenerated channel ends with one UV per vertex.
                var val = uv.GetUV(ir.PercentageOf(rows - 1), 1 - ic.PercentageOf(cols - 1));
                uv.UVs.Add(val);
            }
        }

    }
    #endregion
}
