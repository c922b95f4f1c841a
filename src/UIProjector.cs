/*
 * Copies the target's world position, rotation or both onto this object each frame, as the two
 * flags select. LateUpdate means this runs after the target has moved in Update.
 */
using UnityEngine;

public class UIProjector : MonoBehaviour
{
    public Transform target;
    public bool position;
    public bool rotation;

	// Use this for initialization
	void Start ()
    {
	
	}

	void LateUpdate ()
    {
        if (target == null)
            return;

        Transform trans = transform;

        if (position)
            trans.position = target.position;

        if (rotation)
            trans.rotation = target.rotation;
    }
}
