// Stand-in for the ZigFu plug-in (Kinect / OpenNI for Unity): ZigSkeleton moves its joint transforms to
// the tracked user's joints on each "Zig_UpdateUser" (it must be on an object the user sends to). A
// joint left unassigned gets a child object of its own name.
using UnityEngine;

public class ZigSkeleton : MonoBehaviour
{
	public Transform LeftHand;
	public Transform RightHand;
	public Transform LeftHip;
	public Transform RightHip;

	void Awake()
	{
		if (LeftHand == null)
			LeftHand = Joint("LeftHand");
		if (RightHand == null)
			RightHand = Joint("RightHand");
		if (LeftHip == null)
			LeftHip = Joint("LeftHip");
		if (RightHip == null)
			RightHip = Joint("RightHip");
	}

	Transform Joint(string jointName)
	{
		var joint = new GameObject(jointName).transform;
		joint.parent = transform;
		return joint;
	}

	void Zig_UpdateUser(ZigTrackedUser user)
	{
		LeftHand.position = user.LeftHand;
		RightHand.position = user.RightHand;
		LeftHip.position = user.LeftHip;
		RightHip.position = user.RightHip;
	}
}
