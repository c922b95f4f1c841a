/*
 * Calls Destroy on itself in Awake, so the component is removed before doing anything else.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrackPositionHelper : MonoBehaviour {

    void Awake()
    {
        Destroy(this);
    }
}
