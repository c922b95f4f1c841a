/*
 * Edit-mode component that puts a mesh from sourceMesh.Copy(), renamed with a Vertex Painted
 * suffix, into its MeshFilter. ReloadMesh destroys the mesh it held first, and without a
 * sourceMesh it returns right after that.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
[ExecuteInEditMode]
public class VertexPaint : MonoBehaviour
{
	public Mesh sourceMesh;
	public bool showVertexColors;

	public Mesh mesh;

	public Material vertexColorMaterial;
	public bool isSelected;
	public string assetPath;

	void OnEnable()
	{
	}

	void OnDisable()
	{
		// Disabling the component leaves the renderer switched on.
		GetComponent<Renderer>().enabled = true;
	}

	public void ReloadMesh()
	{
		if (mesh != null)
		{
			DestroyImmediate(mesh);
		}

		if (sourceMesh == null) {  return; }

        mesh = sourceMesh.Copy();
        mesh.name = sourceMesh.name + " (Vertex Painted)";

        GetComponent<MeshFilter>().sharedMesh = mesh;
	}
}
