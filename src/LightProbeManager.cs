/*
 * Edit-mode component with no members whose only effect is to require a LightProbeGroup on its
 * GameObject.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(LightProbeGroup))]
public class LightProbeManager : MonoBehaviour
{
}
