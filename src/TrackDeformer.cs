/*
 * Edit-mode component with no members or behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrackDeformer : MonoBehaviour 
{
   
}
