// Stand-in for the ZigFu plug-in (Kinect / OpenNI for Unity): ZigEngageSingleUser engages the first user
// the sensor finds and tells its own object: "UserEngaged" (with itself) when a user is engaged,
// "UserDisengaged" (no argument) when that user is lost.
using UnityEngine;

public class ZigEngageSingleUser : MonoBehaviour
{
	public ZigTrackedUser engagedTrackedUser { get; private set; }

	void Start()
	{
		ZigInput.Instance.AddListener(gameObject);
	}

	void Zig_UserFound(ZigTrackedUser user)
	{
		if (engagedTrackedUser != null)
			return;
		engagedTrackedUser = user;
		SendMessage("UserEngaged", this, SendMessageOptions.DontRequireReceiver);
	}

	void Zig_UserLost(ZigTrackedUser user)
	{
		if (engagedTrackedUser != user)
			return;
		engagedTrackedUser = null;
		SendMessage("UserDisengaged", SendMessageOptions.DontRequireReceiver);
	}
}
