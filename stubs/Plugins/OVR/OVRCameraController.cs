// Stand-in for the Oculus Rift Unity integration (DK1 era): OVRCameraController, the stereo camera rig.
// It renders nothing; objects attached to the camera become children of the rig.
using UnityEngine;

public class OVRCameraController : MonoBehaviour
{
	/// <summary>The transform whose orientation the rig follows.</summary>
	public Transform FollowOrientation;

	/// <summary>Makes the object a child of the rig, so it moves with the view.</summary>
	public void AttachGameObjectToCamera(ref GameObject gameObject)
	{
		gameObject.transform.parent = transform;
	}
}
