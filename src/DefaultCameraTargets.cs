/*
 * Empty component that is set to run in edit mode and adds no behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DefaultCameraTargets : MonoBehaviour 
{
}
