using UnityEngine;

using System.Linq;


/// <summary>
/// Methods to clip geometry by planes. Plane defined by clipPlane(normal) and planeDelta(D)(distance from origin).
/// </summary>
/// <example>
/// <code>
/// //Generate clip data for triangle based on clipPlane and planeDelta
/// GeoClipper.ClipTrianglePlane(AVertexData, BVertexData, CVertexData);
/// </code>
/// </example>
public static class GeoClipper
{
	#region CLIP PLANE
	/// <summary>
	/// The plane is every point p with dot(clipPlane, p) + planeDelta = 0. Points at epsilon or
	/// more on the normal's side are kept. The normal is used as given, so distances scale with its
	/// length.
	/// </summary>
	public static Vector3 clipPlane=Vector3.forward;
	public static float planeDelta=0.0f;
	#endregion
	
	#region CLIP DATA RESULTS
	/// <summary>
	/// These are shared result buffers. Every clip call overwrites them, so read or copy results
	/// before the next call.
	/// </summary>
	public static VertexData[] edgeClipData=new VertexData[2];
	/// <summary>
	/// A Triangle result fills entries 0-2. A ConvexQuad fills all six as triangles (0,1,2) and
	/// (3,4,5), both in the input winding.
	/// </summary>
	public static VertexData[] triangleClipData=new VertexData[6];
	#endregion
	
	/// <summary>
	/// Returns false only when both ends are below epsilon and not both within epsilon of the
	/// plane. This matches the Culled case of ClipEdgePlane.
	/// </summary>
	public static bool TestEdgePlane(VertexData A, VertexData B)
	{
		dA=clipPlane.x*A.x+clipPlane.y*A.y+clipPlane.z*A.z+planeDelta;
		dB=clipPlane.x*B.x+clipPlane.y*B.y+clipPlane.z*B.z+planeDelta;
		
		bool AZero=(dA<0?-dA:dA)<epsilon;
		bool BZero=(dB<0?-dB:dB)<epsilon;
		
		//if both o in plane A and B are retained
		//else if A is negative
		//	if B is negative culled
		//		else A is clipped
		//else if B is positive
		//	if A is positive retained
		//		else B is clipped
		if(AZero&&BZero)
			return true;
		
		if(dA<epsilon)
		{
			if(dB<epsilon)
				return false;
				
		}else if(dA>=epsilon&&dB>=epsilon)
			return true;
			
		//This case means that one is negative and on is posittive, which means it's clipped
		return true;
	}
	
	
	static VertexData edgeIntersection=new VertexData(0,0,0,0);
	static float dA=0;
	static float dB=0;
	static float edgeT=0.0f;
	static float epsilon=.001f;
	/// <summary>
	/// Culled returns without touching edgeClipData, so it still holds the previous call's result.
	/// ClipTrianglePlane relies on that.
	/// </summary>
	public static EdgeClipResult ClipEdgePlane(VertexData A, VertexData B)
	{
		dA=clipPlane.x*A.x+clipPlane.y*A.y+clipPlane.z*A.z+planeDelta;
		dB=clipPlane.x*B.x+clipPlane.y*B.y+clipPlane.z*B.z+planeDelta;
		
		bool AZero=(dA<0?-dA:dA)<epsilon;
		bool BZero=(dB<0?-dB:dB)<epsilon;
		
		//if both o in plane A and B are retained
		//else if A is negative
		//	if B is negative culled
		//		else A is clipped
		//else if B is positive
		//	if A is positive retained
		//		else B is clipped
		if(AZero&&BZero)
		{
			edgeClipData[0]=A;
			edgeClipData[1]=B;
			return EdgeClipResult.Retained;
		}
		if(dA<epsilon)
		{
			if(dB<epsilon)
				return EdgeClipResult.Culled;
		}else if(dA>=epsilon&&dB>=epsilon)
		{
			edgeClipData[0]=A;
			edgeClipData[1]=B;
			return EdgeClipResult.Retained;
		}
		
		//This case means that one is negative and on is posittive, which means it's clipped
		edgeT = dA / ( dA - dB);
		edgeIntersection=new VertexData(0,0,0,0);
		edgeIntersection.x = A.x + edgeT * ( B.x - A.x );
		edgeIntersection.y = A.y + edgeT * ( B.y - A.y );
		edgeIntersection.z = A.z + edgeT * ( B.z - A.z );
			
		// The intersection replaces the end below the plane and takes that end's index. A stays
		// before B, so the edge keeps its direction.
		if(dA<epsilon)
		{
			edgeIntersection.index=A.index;
			edgeClipData[0]=edgeIntersection;
			edgeClipData[1]=B;
		}else
		{
			edgeIntersection.index=B.index;
			edgeClipData[0]=A;
			edgeClipData[1]=edgeIntersection;
		}
			
		return EdgeClipResult.Clipped;
	}
	
	public static TriangleClipResult ClipTrianglePlane(VertexData A, VertexData B, VertexData C)
	{
		//Notes: The key is to keep the winding intact
		
		//Clip edge AB by plane
		switch(ClipEdgePlane(A,B))
		{	
		//Edge AB is culled, means no triangle. Check edge BC
		case EdgeClipResult.Culled: 
			
			//Edge BC is culled, means no triangle. Triangle entirely clipped
			//Edge BC has been clipped, so it is the first edge of the new triangle. Now check edge CA
			
			switch(ClipEdgePlane(B,C))
			{
				case EdgeClipResult.Culled:
					return TriangleClipResult.Culled;
				// A and B are below and C above, giving the triangle (CA intersection, BC
				// intersection, C).
				case EdgeClipResult.Clipped:
					triangleClipData[1]=edgeClipData[0];//0-clipped B
					triangleClipData[2]=edgeClipData[1];//1-clipped C
					ClipEdgePlane(C,A);
					triangleClipData[0]=edgeClipData[1];
					
					return TriangleClipResult.Triangle;
				// BC can only be retained here with B and C both on the plane, which leaves no
				// area.
				case EdgeClipResult.Retained:
					return TriangleClipResult.Culled;
			}
			
			break;
		case EdgeClipResult.Clipped:
			//Edge AB has been clipped, so it is the first edge of the new triangle. Now check edge BC
			triangleClipData[0]=edgeClipData[0];//Clipped A
			triangleClipData[1]=edgeClipData[1];//Clipped B
			
			switch(ClipEdgePlane(B,C))
			{
				//Edge BC is culled, means no triangle. This means that the remaining triangle is a tri with two cli
				//Edge BC has been clipped, so it is the second edge of the new convex quad. CHeck edge CA
				//Edge BC is retained, means that the new triangle is a tri with two clip points and one point
				case EdgeClipResult.Culled:
					ClipEdgePlane(C,A);
					triangleClipData[2]=edgeClipData[0];//A-clipped C
					return TriangleClipResult.Triangle;
				case EdgeClipResult.Clipped:
					triangleClipData[2]=edgeClipData[0];
					switch(ClipEdgePlane(C,A))
					{
						// C and A are both below, so B is the only kept corner. edgeClipData still
						// holds the BC result, and its second entry is the BC intersection.
						case EdgeClipResult.Culled:
							triangleClipData[2]=edgeClipData[1];
							return TriangleClipResult.Triangle;
						case EdgeClipResult.Retained:
							triangleClipData[3]=C;
							triangleClipData[4]=A;
							triangleClipData[5]=triangleClipData[2];
							return TriangleClipResult.ConvexQuad;
						case EdgeClipResult.Clipped:
							return TriangleClipResult.Error;
					}
					
					break;
				case EdgeClipResult.Retained:
					triangleClipData[2]=C;
					
					ClipEdgePlane(C,A);
					triangleClipData[3]=edgeClipData[1]; //Clipped A
					triangleClipData[4]=triangleClipData[0];
					triangleClipData[5]=triangleClipData[2];
					
					return TriangleClipResult.ConvexQuad;
			}
				
			break;
		case EdgeClipResult.Retained:
			//Edge AB has been retained entirely, so it is the first edge of the triangle. Now check edge BC
			triangleClipData[0]=A;
			triangleClipData[1]=B;
			//Edge BC is clipped, means that the triangle is a tri with two new points. Need to check CA
			//Edge BC is retained, means that the triangle is a normal tri with the C point untouched.
			switch(ClipEdgePlane(B,C))
			{
				case EdgeClipResult.Retained:
					triangleClipData[2]=C;//B-C
					return TriangleClipResult.Triangle;
				case EdgeClipResult.Clipped:
					triangleClipData[2]=edgeClipData[1];
					ClipEdgePlane(C,A);
					triangleClipData[3]=edgeClipData[0];//Clipped C
					triangleClipData[4]=triangleClipData[0];//A-A
					triangleClipData[5]=triangleClipData[2];//B-C	
					return TriangleClipResult.ConvexQuad;
				// A and B lie on the plane and C is below, which leaves no area.
				case EdgeClipResult.Culled:
					return TriangleClipResult.Culled;
			}
			
			break;		
	}
	return TriangleClipResult.Error;
	}
}
