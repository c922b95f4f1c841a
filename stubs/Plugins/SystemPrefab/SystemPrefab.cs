// Stand-in for SystemPrefab (origin unknown; TailDriftOVRManager requires it on its object): a plain
// component, as nothing of it is used.
using UnityEngine;

public class SystemPrefab : MonoBehaviour
{
}
