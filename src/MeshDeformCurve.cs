using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Component to handle visual feedback on motion path. 
/// Warning: One of the lamest classes ever, Should not be used without refactoring first
/// </summary>
[ExecuteInEditMode]
public class MeshDeformCurve : MonoBehaviour
{
	#region MESH DEFORMATION SETTINGS
	[HideInInspector][SerializeField]public DirectionalCurve curve;
	public List<MeshDeformConfig> deformSources;
	[HideInInspector][SerializeField]private Axis controlAxis=Axis.PositiveZ;
    
	public Axis ControlAxis {
		get {
			return controlAxis;
		}
		// Only the property sets resetCurve. Writing controlAxis directly does not.
		set {
			controlAxis=value;
			resetCurve=true;
		}
	}
	
	/// <summary>
	/// sourceMesh and material are set in the Inspector. The hidden fields are serialized so they
	/// persist with the component.
	/// </summary>
	[System.Serializable]public class MeshDeformConfig
	{
		public Mesh sourceMesh;

		[SerializeField][HideInInspector]
		public Mesh deformMesh;
		[HideInInspector][SerializeField]public GameObject instance;
		[SerializeField][HideInInspector]
		public MeshFilter meshFilter;
		public Material material;
	}
	public enum Axis
	{
		PositiveX,PositiveY,PositiveZ,NegativeX,NegativeY,NegativeZ
	}
	
	public bool averageLengths;
	private bool resetCurve;
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
	private List<GameObject> instances;
	#endregion
}
