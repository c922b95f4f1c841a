/*
 * Projects a decal by rebuilding its own mesh from the meshes of nearby colliders. UpdateDecalMesh
 * gathers the transforms holding mesh filters near the decal. It pushes each mesh's vertices
 * slightly along their normals, moves them into the decal's local space, and keeps the triangles
 * that face against the decal's forward axis. It then clips them, one plane at a time, against six
 * planes around the unit box. BufferMeshData welds the clipped vertices into shared buffers with
 * planar UVs. The result replaces the MeshFilter's shared mesh, and CalculateMeshTangents derives
 * its tangents. Awake must run first, because the rebuild relies on the cached transform and mesh
 * filter.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
[ExecuteInEditMode]
public class StaticDecal : MonoBehaviour {

    /// <summary>
    /// Only colliders on these layers are gathered.
    /// </summary>
    public LayerMask mask;

    private Transform tform;
    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private Bounds bounds;
    /// <summary>
    /// Holds the local scale from the last rebuild, and DrawGizmos also reads it.
    /// </summary>
    private Vector3 scale;
    private float time;

    [Range(0.001f, 1f)]
    public float surfaceOffset = 0.001f;

    [Range(0f,1f)]
    public float slopeBias = 0.5f;

    /// <summary>
    /// Target transforms, held as a set so that a transform reached through several colliders is
    /// processed once.
    /// </summary>
    private HashSet<Transform> colliderTransforms = new HashSet<Transform>();

    List<Vector3> vertexBuffer = new List<Vector3>();
    List<int> triangleBuffer = new List<int>();
    List<Vector2> uvBuffer = new List<Vector2>();
    List<Vector3> normalBuffer = new List<Vector3>();
    /// <summary>
    /// Maps a clipped vertex to its index in vertexBuffer so that BufferMeshData can reuse an equal
    /// vertex instead of adding it again.
    /// </summary>
    Dictionary<VertexData, int> vertexMap = new Dictionary<VertexData, int>();

    //Events
    void Awake()
    {
        tform = transform;
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();

        meshFilter.hideFlags = HideFlags.None;
        meshRenderer.hideFlags = HideFlags.None;
        meshRenderer.castShadows = false;
        meshRenderer.receiveShadows = false;

        bounds = new Bounds(Vector3.zero, tform.localScale);
    }

    /// <summary>
    /// Shared by every StaticDecal instance and refilled at the start of each rebuild. Each entry
    /// holds an axis direction in x, y and z and 0.5 in w, matching the unit cube that DrawGizmos
    /// draws.
    /// </summary>
    protected static Vector4[] clipPlanes = new Vector4[6];
    //Methods
    protected void UpdateDecalMesh()
    {
        ClearMeshBuffers();

        // Clipping happens in the decal's local space, where the box is always one unit, so the
        // local scale is what sizes the decal.
        scale = tform.localScale;
        bounds.size = scale;

        clipPlanes[0] = new Vector4(0f, 0f, 1f, 0.5f);
        clipPlanes[1] = new Vector4(0f, 1f, 0f, 0.5f);
        clipPlanes[2] = new Vector4(0f, -1f, 0f, 0.5f);
        clipPlanes[3] = new Vector4(1f, 0f, 0f, 0.5f);
        clipPlanes[4] = new Vector4(-1f, 0f, 0f, 0.5f);
        clipPlanes[5] = new Vector4(0f, 0f, -1f, 0.5f);

        // The search radius is twice the largest local scale axis. For example, a scale of (1, 2,
        // 0.5) gives a radius of 4.
        Collider[] colliders = Physics.OverlapSphere(tform.position, Mathf.Max(new float[]{scale.x, scale.y, scale.z})*2, mask);

        foreach(Collider collider in colliders)
        {
            //Get all the chunks involved
            List<MeshFilter> filters = collider.FindComponents<MeshFilter>(AMExtensions.SearchMode.Shallow);

            foreach(MeshFilter filter in filters)
            {
                if(filter != null)
                {
                    colliderTransforms.Add(collider.transform);
                }
            }

            // Every ancestor that holds a mesh filter is queued as well.
            filters = collider.FindComponentsInParents<MeshFilter>();

            foreach(MeshFilter filter in filters)
            {
                if(filter != null)
                {
                    colliderTransforms.Add(filter.transform);
                }
            }
        }

        foreach(Transform otransform in colliderTransforms)
        {
            MeshFilter filter = otransform.GetComponent<MeshFilter>();

            if(filter == null)
                continue;

            Mesh mesh = filter.sharedMesh;

            Vector3 forward = tform.forward;
            Vector3 modified = Vector3.zero;
            Vector3[] vertices = mesh.vertices;
            Vector3[] normals = mesh.normals;
            Vector4[] tangents = mesh.tangents;
            int[] triangles = mesh.triangles;

            List<int> triangleList = new List<int>(triangles);
            List<int> clipTriangles = new List<int>();

            List<VertexData> vertexList = new List<VertexData>();
            List<VertexData> clipVertices = new List<VertexData>();

            int vertexCount = vertices.Length;
            int triangleCount = triangles.Length;

            for(int i = 0; i < vertexCount; ++i)
            {
                // Lifts the vertex along its normal by surfaceOffset times the decal's z scale.
                // Dividing by the target's local scale cancels the scaling that TransformPoint
                // applies, so with a surfaceOffset of 0.001, a scale.z of 2 and a target scale of
                // 1, the lift is 0.002 units.
                Vector3 normOffset = normals[i]*surfaceOffset*scale.z;

                normOffset.x/= otransform.localScale.x;
                normOffset.y/= otransform.localScale.y;
                normOffset.z/= otransform.localScale.z;

                modified = otransform.TransformPoint(vertices[i]+normOffset);

                //Convert to scale space
                modified = tform.InverseTransformPoint(modified);

                // The source index lets BufferMeshData look up this vertex's normal later.
                vertexList.Add(new VertexData(modified.x, modified.y, modified.z, i));
            }

            int tA, tB, tC;
            VertexData idxA, idxB, idxC;

            for(int i = 0; i < triangleCount; i += 3)
            {
                tA = triangles[i];
                tB = triangles[i+1];
                tC = triangles[i+2];

                // The face normal is the normalized sum of the three vertex normals, moved to
                // world space for the test.
                Vector3 triNormal = Vector3.Normalize(normals[tA]+normals[tB]+normals[tC]);
                float dot = Vector3.Dot(forward, otransform.TransformDirection(triNormal));

                // slopeBias maps 0–1 onto a threshold from -1 to 1. At 0.5 a triangle is kept only
                // if its normal points against forward (dot < 0). At 0 the threshold is -1, which
                // the dot of two unit vectors cannot go below, so nearly nothing passes. At 1
                // nearly everything passes.
                if(dot < (slopeBias*2 - 1))
                {
                    clipTriangles.Add(tA);
                    clipTriangles.Add(tB);
                    clipTriangles.Add(tC);
                }
            }

            // Only the kept triangles go on to clipping, and their indices still point into
            // vertexList.
            triangleList = clipTriangles;
            clipTriangles = new List<int>();

            // Each pass clips every triangle against one plane and builds new vertex and index
            // lists, and these become the input of the next pass.
            for(int c = 0; c < clipPlanes.Length; ++c)
            {
                GeoClipper.clipPlane = new Vector3(clipPlanes[c].x, clipPlanes[c].y, clipPlanes[c].z);
                GeoClipper.planeDelta = clipPlanes[c].w;

                triangleCount = triangleList.Count;

                for(int i = 0; i < triangleCount; i+= 3)
                {
                    tA = triangleList[i];
                    tB = triangleList[i+1];
                    tC = triangleList[i+2];

                    idxA = vertexList[tA];
                    idxB = vertexList[tB];
                    idxC = vertexList[tC];

                    TriangleClipResult geometryRetained = GeoClipper.ClipTrianglePlane(idxA, idxB, idxC);

                    switch(geometryRetained)
                    {
                        case TriangleClipResult.Triangle:

                            // Clipped vertices are not shared: each kept triangle appends its own
                            // three vertices and indexes them in order. For example, with 6
                            // vertices already present it adds indices 6, 7 and 8.
                            vertexCount = clipVertices.Count;

                            clipVertices.Add(GeoClipper.triangleClipData[0]);
                            clipVertices.Add(GeoClipper.triangleClipData[1]);
                            clipVertices.Add(GeoClipper.triangleClipData[2]);

                            clipTriangles.Add(vertexCount++);
                            clipTriangles.Add(vertexCount++);
                            clipTriangles.Add(vertexCount++);

                            break;
                        // A quad comes back as two triangles, six vertices in triangleClipData.
                        case TriangleClipResult.ConvexQuad:

                            vertexCount = clipVertices.Count;

                            clipVertices.Add(GeoClipper.triangleClipData[0]);
                            clipVertices.Add(GeoClipper.triangleClipData[1]);
                            clipVertices.Add(GeoClipper.triangleClipData[2]);
                            clipVertices.Add(GeoClipper.triangleClipData[3]);
                            clipVertices.Add(GeoClipper.triangleClipData[4]);
                            clipVertices.Add(GeoClipper.triangleClipData[5]);

                            clipTriangles.Add(vertexCount++);
                            clipTriangles.Add(vertexCount++);
                            clipTriangles.Add(vertexCount++);
                            clipTriangles.Add(vertexCount++);
                            clipTriangles.Add(vertexCount++);
                            clipTriangles.Add(vertexCount++);

                            break;
                        // The triangle is dropped after the log.
                        case TriangleClipResult.Error:

                            Debug.Log("Error X");

                            break;
                    }
                }

                vertexList = clipVertices;
                clipVertices = new List<VertexData>();
                triangleList = clipTriangles;
                clipTriangles = new List<int>();
            }

            // Appends this mesh's result to the shared buffers, so all targets end up in one decal
            // mesh.
            BufferMeshData(vertexList, triangleList, normals, tangents, otransform);
        }

        Mesh sharedMesh = meshFilter.sharedMesh;

        //Delete the shared mesh if one already exists
        if(sharedMesh != null)
            DestroyImmediate(sharedMesh);

        //Create a new one
        sharedMesh = new Mesh();
        // Vertices are assigned before triangles because Unity checks triangle indices against the
        // mesh's current vertex count.
        sharedMesh.vertices = vertexBuffer.ToArray();
        sharedMesh.triangles = triangleBuffer.ToArray();
        sharedMesh.normals = normalBuffer.ToArray();
        sharedMesh.uv = uvBuffer.ToArray();

        // This reads the mesh's uv and normals back, so they must already be set.
        CalculateMeshTangents(sharedMesh);

        sharedMesh.RecalculateBounds();

        meshFilter.sharedMesh = sharedMesh;
    }

    void BufferMeshData(List<VertexData> vertices, List<int> triangles, Vector3[] normals, Vector4[] tangents, Transform meshTransform)
    {
        // The map is cleared for each source mesh, so welding only joins vertices from that mesh.
        vertexMap.Clear();

        int tcount = triangles.Count;
        int nidx;
        bool hasIndex;
        VertexData vertex;

        for(int i = 0; i < tcount; ++i)
        {
            hasIndex = false;
            nidx = triangles[i];

            vertex = vertices[nidx];

            // Matching is a linear scan of the keys using VertexData's == operator. Its cost grows
            // with the number of vertices already mapped.
            foreach(VertexData vert in vertexMap.Keys)
            {
                if(vertex == vert)
                {
                    nidx = vertexMap[vert];
                    hasIndex = true;
                    break;
                }
            }

            if(!hasIndex)
            {
                nidx = vertexBuffer.Count;
                vertexBuffer.Add(vertex.xyz);

                // Planar UVs: local x and y in -0.5–0.5 shift into 0–1. For example, x = -0.25
                // gives u = 0.25.
                Vector2 uv = new Vector2(vertex.x + 0.5f, vertex.y + 0.5f);
                uvBuffer.Add(uv);

                // The normal is taken from the source mesh at the original index and moved from
                // the target's space, through world space, into the decal's local space.
                Vector3 normal = normals[vertex.index];
                normal = meshTransform.TransformDirection(normal);
                normal = tform.InverseTransformDirection(normal);

                normalBuffer.Add(normal);
                vertexMap.Add(vertex, nidx);
            }

            // Indices refer to vertexBuffer, which holds every target's vertices, so they stay
            // valid as later meshes are appended.
            triangleBuffer.Add(nidx);
        }
    }

    void ClearMeshBuffers()
    {
        colliderTransforms.Clear();
        vertexBuffer.Clear();
        normalBuffer.Clear();
        uvBuffer.Clear();
        triangleBuffer.Clear();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawIcon(transform.position, "Decal Gizmo Selected.psd");
        // A selected decal draws its box at 0.8 alpha.
        DrawGizmos(0.8f);
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Decal Gizmo.psd");
    }

    void DrawGizmos(float alpha)
    {
        Color gizColor = new Color(0f, 0.5f, 1f, 1f);
        Transform tran = transform;

        Matrix4x4 mx = Gizmos.matrix;
        Gizmos.matrix = tran.localToWorldMatrix;
        Gizmos.color = gizColor.WithAlpha(alpha*0.2f);
        // Drawn with the decal's local matrix, the unit cube shows the box that the clip planes
        // cut to.
        Gizmos.DrawCube(Vector3.zero, Vector3.one);
        Gizmos.color = gizColor.WithAlpha(alpha);
        Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
        Gizmos.matrix = mx;

        // Drawn in world space after the matrix is restored. The radius is 0.8 times the largest
        // axis of the scale cached by the last rebuild.
        Gizmos.DrawWireSphere(tform.position, Mathf.Max(new float[]{scale.x, scale.y, scale.z})*0.8f);
    }

    /// <summary>
    /// Each triangle's edges and UV deltas are solved for the directions of increasing u and v, and
    /// these are summed onto its three vertices. Each sum is then orthonormalized against the
    /// vertex normal, and w records the handedness.
    /// </summary>
    public void CalculateMeshTangents(Mesh mesh )
    {
        //speed up math by copying the mesh arrays
        int[] triangles = mesh.triangles;
        Vector3[] vertices = mesh.vertices;
        Vector2[] uv = mesh.uv;
        Vector3[] normals = mesh.normals;

        //variable definitions
        int triangleCount = triangles.Length;
        int vertexCount = vertices.Length;

        // tan1 gathers the direction of increasing u, and tan2 the direction of increasing v.
        Vector3[] tan1 = new Vector3[vertexCount];
        Vector3[] tan2 = new Vector3[vertexCount];

        Vector4[] tangents = new Vector4[vertexCount];

        for (long a = 0; a < triangleCount; a += 3)
        {
            long i1 = triangles[a +0];
            long i2 = triangles[a + 1];
            long i3 = triangles[a + 2];
 
            Vector3 v1 = vertices[i1];
            Vector3 v2 = vertices[i2];
            Vector3 v3 = vertices[i3];
 
            Vector2 w1 = uv[i1];
            Vector2 w2 = uv[i2];
            Vector2 w3 = uv[i3];
 
            float x1 = v2.x - v1.x;
            float x2 = v3.x - v1.x;
            float y1 = v2.y - v1.y;
            float y2 = v3.y - v1.y;
            float z1 = v2.z - v1.z;
            float z2 = v3.z - v1.z;
 
            float s1 = w2.x - w1.x;
            float s2 = w3.x - w1.x;
            float t1 = w2.y - w1.y;
            float t2 = w3.y - w1.y;
 
            // A triangle whose UVs are collinear (edge-on to the decal) makes this determinant zero, or
            // nearly so by rounding; it then adds no direction.
            float det = s1 * t2 - s2 * t1;
            float r = Mathf.Abs(det) < 1e-5f ? 0f : 1.0f / det;
 
            // With edges e1 and e2 and UV deltas (s1, t1) and (s2, t2), sdir = (t2·e1 − t1·e2)/det
            // and tdir = (s1·e2 − s2·e1)/det.
            Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r,	(t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
            Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
 
 
            tan1[i1] += sdir;
            tan1[i2] += sdir;
            tan1[i3] += sdir;

            tan2[i1] += tdir;
            tan2[i2] += tdir;
            tan2[i3] += tdir;
        }
 
 
        for (long a = 0; a < vertexCount; ++a)
        {
            Vector3 n = normals[a];
            Vector3 t = tan1[a];

            // Removes the normal's component from t, leaving a unit tangent in the surface plane.
            Vector3.OrthoNormalize(ref n, ref t);

            tangents[a].x = t.x;
            tangents[a].y = t.y;
            tangents[a].z = t.z;

            // w is -1 when the cross product of normal and tangent points against the summed v
            // direction, as it does for mirrored UVs.
            tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0f) ? -1.0f : 1.0f;
        }
 
        mesh.tangents = tangents;
    }
}
