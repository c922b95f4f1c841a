/// <summary>
/// Steps MeshData.BuildMesh takes after filling the mesh; combined with |.
/// </summary>
[System.Flags]
public enum BuildMeshOptions
{
	None = 0,
	MarkDynamic = 1,
	CalculateBounds = 2,
	CalculateNormals = 4,
	Optimize = 8
}
