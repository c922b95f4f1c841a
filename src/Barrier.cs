/*
 * Empty component whose attributes make Unity add a mesh filter, renderer and mesh collider.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider))]
[ExecuteInEditMode]
public class Barrier : MonoBehaviour 
{
}
