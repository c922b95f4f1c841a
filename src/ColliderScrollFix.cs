using UnityEngine;

/// <summary>
/// Forces the collider centre back to the offset every frame, undoing any change another component
/// makes to it.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class ColliderScrollFix : MonoBehaviour {

	private BoxCollider boxCollider;
	public Vector3 offset;
	// Use this for initialization
	void Awake () {
		boxCollider = GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		boxCollider.center = offset;
	}
}
