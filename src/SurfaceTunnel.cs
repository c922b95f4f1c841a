/*
 * Builds a tube mesh along a cubic Bezier curve. The curve is sampled curveSegments+1 times, and
 * at each sample a full ring of arcSegments+1 vertices is placed around the curve at the
 * interpolated size, then stitched into one patch. Optional arc strip and fan caps at the start
 * and end are added, and all parts are merged into a single mesh. GetTransformInfo maps a point
 * given by arc and curve parameters to a position and orientation on the tube.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SurfaceTunnel : TrackSurface {

//----------------------------------------
// Cross Section
//----------------------------------------
	public bool capStart;
	public bool capEnd;
	public bool capArc;

	public UVMap uvCapStart;
	public UVMap uvCapEnd;
	public UVMap uvCapArc;

	public float thickness = 1;

	public int curveSegments = 16;
	public int arcSegments = 8;
	
	public override VectorTransform GetTransformInfo ( float tx, float ty, Transform parent, bool surfacePoint = false) { 
		var vectorTransform = new VectorTransform ();
	
		// Shifts the arc parameter half a turn, then wraps it into 0..1; for example, tx 0.8
		// becomes 1.3 and then 0.3. With the offset in GetArcNormal, tx 0 ends up pointing along
		// the curve's up vector.
		tx += 0.5f;
		for( ; tx > 1; tx-- );
		for( ; tx < 0; tx++ );

		var normal = curve.Direction (ty);
		var rot = Quaternion.LookRotation (normal, GetUpVector (ty));
		var arcNormal = GetArcNormal (tx);
		var arcUp = (rot * arcNormal).normalized;

		vectorTransform.forward = parent.TransformDirection (normal);
		vectorTransform.up = parent.TransformDirection (arcUp);
		vectorTransform.position = parent.TransformPoint (curve.Position (ty));

		// arcUp points radially out from the curve, so this moves the point from the tube's centre
		// line to its wall.
		if (surfacePoint)
			vectorTransform.position += vectorTransform.up * GetSize (ty);
		
		return vectorTransform;
	}

	public override float GetSize (float t)
	{
		// interpolate based on current tunnel style 
		return MathUtility.Interpolate (sizeStart, sizeEnd, t, sizeInterpolationMode);
	}

//------------------------
// Mesh generation 
//------------------------
	public override Mesh GenerateMesh( DetailLevel LOD ) {
		// The detail level is ignored, so every level gets the same mesh.
		return GenerateMesh ();
	}
	
	private Vector2 GetArcNormal(float t) {
		// t goes once round the circle starting at 180°, so t 0 and t 1 both give (0,-1) and t 0.5
		// gives (0,1).
		var theta = (360.0f * t + 180.0f) * Mathf.Deg2Rad;
		return new Vector2 (Mathf.Sin (theta), Mathf.Cos (theta));
	}

	public override Mesh GenerateMesh() {

		// Resets the stored UV lists of the surface map, and of the arc map when it tests true,
		// before the new triangulation.
		uv.uv0.ClearUVs ();
		uv.uv1.ClearUVs ();
		uv.uv2.ClearUVs ();
		if (uvCapArc) uvCapArc.ClearUVs ();

		var meshData = new List<MeshData> ();
		// Grid of curveSegments+1 rings by arcSegments+1 vertices; with the defaults that is 17
		// rings of 9, or 153 vertices, appended ring by ring in curve order.
		var patch = new MeshPatch (curveSegments + 1, arcSegments + 1);
		var strip = new MeshStrip ();

		for (int i = 0; i <= curveSegments; i++) {
			var t = i.PercentageOf( curveSegments );

			patch.Vertices.AddRange (RingVertices(t, GetSize, NormalDirection.Normal));
			if (capArc) strip.Vertices.AddRange (ArcCapVertices (t, GetSize, NormalDirection.Normal));
		}

		patch.Triangulate (uv, TriangleWinding.Clockwise);
		meshData.Add (patch);

		if (capArc) {
			strip.Triangulate (uvCapArc, TriangleWinding.Clockwise); 
			meshData.Add (strip);
		}

		if (capStart)
		{
			var startCap = new MeshFan();
			// The start cap uses a flipped normal and clockwise winding and the end cap the
			// opposite, so the two caps face opposite ways along the curve.
			startCap.Vertices.AddRange( CrossSectionVertices( 0, GetSize, uvCapStart, NormalDirection.Flipped, TriangleWinding.Clockwise ) );
			startCap.Triangulate( TriangleWinding.Clockwise );
			meshData.Add( startCap );
		}

		if (capEnd) 
		{
			var endCap = new MeshFan();
			endCap.Vertices.AddRange( CrossSectionVertices( 1, GetSize, uvCapEnd, NormalDirection.Normal, TriangleWinding.CounterClockwise ) );
			endCap.Triangulate( TriangleWinding.CounterClockwise );
			meshData.Add( endCap );
		}

		return MeshData.Combine (meshData.ToArray ()).BuildMesh (BuildMeshOptions.Optimize | BuildMeshOptions.CalculateBounds);
	}

    /// <summary>
    /// Lets the ring and cap builders take the radius as a function of t; GenerateMesh passes
    /// GetSize.
    /// </summary>
    protected delegate float RadiusFunction(float t);

	protected List<Vertex> RingVertices( float t, RadiusFunction rf, NormalDirection normalDirection )
    {
        var vertices = new List<Vertex>();
        var position = curve.Position( t );
        var normal = curve.Direction( t );
        var rot = Quaternion.LookRotation( normal, GetUpVector( t ) );
        var radius = rf( t );

		for (int i = 0; i <= arcSegments; ++i) {
			var arcNormal = GetArcNormal(i.PercentageOf(arcSegments));
			// The 2D arc normal lies in the cross-section, and rot turns it so its y axis follows
			// the curve's up vector and its plane sits across the curve direction.
			var n = rot * normalDirection.Apply(arcNormal);
			// The vertex sits one radius from the curve point along n; for example, a size of 5
			// gives a ring of radius 5.
			var v = position + (n * radius);
			vertices.Add(new Vertex(v, n.normalized));
		}

		return vertices;
	}

    protected List<Vertex> ArcCapVertices( float t, RadiusFunction rf, NormalDirection nd )
    {
        var vertices = new List<Vertex>();
        var position = curve.Position( t );
        var normal = curve.Direction( t );
        var rot = Quaternion.LookRotation( normal, GetUpVector( t ) );
		var a = rot * nd.Apply(GetArcNormal (0));
		var b = rot * nd.Apply(GetArcNormal (1));

		var pa = position + (a * rf (t));
		var pb = position + (b * rf (t));

		var pn = Vector3.Cross ((pb - pa).normalized, normal);

		vertices.Add (new Vertex (pa, pn));
		vertices.Add (new Vertex (pb, pn));

		return vertices;
	}

    /// <summary>
    /// Every vertex shares one cap normal, the curve direction as given by normalDirection, so the
    /// disc is flat-shaded.
    /// </summary>
    protected List<Vertex> CrossSectionVertices( float t, RadiusFunction rf, UVMap uvMap, NormalDirection normalDirection, TriangleWinding winding )
    {
        var vertices = new List<Vertex>();
	    var radius = rf( t );
        var position = curve.Position( t );
        var normal = curve.Direction( t );
        var rot = Quaternion.LookRotation( normal, GetUpVector( t ) );
		normal = normalDirection.Apply( normal );
		var uvCenter = Vector2.one * 0.5f;

		for (int i = 0; i < arcSegments + 1; i++) 
		{
			var n = GetArcNormal(i.PercentageOf(arcSegments));
			var arcNormal = rot * n;
			var v = position + (arcNormal * radius);
			// Projects the circle into the unit square; for example, arc normal (0,1) maps to UV
			// (0.5,1) and (0,-1) maps to (0.5,0).
			var uv = (uvCenter + (n * 0.5f));
			uv.x = winding.ApplyForUV( uv.x );

			// The channel mix picks the Vertex overload. None adds no UVs. First uses the raw
			// square UV without the map's rect. FirstAndLightmap passes true so the second UV
			// lands in uv2.
			switch( uvMap.Channels )
			{
			case UVChannels.None:
		        vertices.Add(new Vertex(v, normal));
				break;
			case UVChannels.First: 
				vertices.Add( new Vertex( v, normal, uv ) );
				break;
			case UVChannels.FirstAndSecond: 
	            vertices.Add( new Vertex( v, normal, uvMap[0].MapToRect( uv ), uvMap[1].MapToRect( uv ), false ) );
				break;
			case UVChannels.FirstAndLightmap: 
	            vertices.Add( new Vertex( v, normal, uvMap[0].MapToRect( uv ), uvMap[2].MapToRect( uv ), true ) );
				break;
			case UVChannels.All: 
	            vertices.Add( new Vertex( v, normal, uvMap[0].MapToRect( uv ), uvMap[1].MapToRect( uv ), uvMap[2].MapToRect( uv ) ) );
				break;
			}
		}

		return vertices;
    }

// debugging
	public void DrawGizmos( Matrix4x4 matrix, Color? curveColor, Color? startCapColor, Color? endCapColor )
	{	
		// Saves and restores Gizmos.matrix so the caller's matrix is unchanged after drawing.
		var oldMatrix = Gizmos.matrix;
		Gizmos.matrix = matrix;

		if( curveColor.HasValue ) {
			DebugUtility.DrawCurve( curve, curveColor.Value, curveSegments, true );
		}

		if( startCapColor.HasValue ) {
			DebugUtility.DrawCircle( curve.Position( 0 ), Quaternion.identity, GetSize( 0 ), startCapColor, arcSegments, true );
		}

		if( endCapColor.HasValue ) {
			// The end circle is turned by the end rotation relative to the start, while the start
			// circle uses identity.
			DebugUtility.DrawCircle( curve.Position( 1 ), Quaternion.Inverse( startRotation ) * endRotation, GetSize( 1 ), endCapColor, arcSegments, true );
		}

		Gizmos.matrix = oldMatrix;
	}
		
}
