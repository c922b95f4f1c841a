// Stand-in for the ZigFu plug-in (Kinect / OpenNI for Unity): ZigHandRaiseDetector, computed from the
// tracked user's joints on each "Zig_UpdateUser": a hand is raised when it is more than 500 mm above its
// hip, and steady when it has stayed within 50 mm of one place for the last half-second while raised.
using UnityEngine;

public class ZigHandRaiseDetector : MonoBehaviour
{
	const float RaiseHeight = 500f;
	const float SteadyDistance = 50f;
	const float SteadyTime = 0.5f;

	class Hand
	{
		public bool raised;
		public bool steady;
		Vector3 anchor;
		float anchorTime = float.NaN;

		public void Update(Vector3 hand, Vector3 hip)
		{
			raised = hand.y - hip.y > RaiseHeight;
			if (!raised)
			{
				steady = false;
				anchorTime = float.NaN;
				return;
			}
			if (float.IsNaN(anchorTime) || (hand - anchor).magnitude > SteadyDistance)
			{
				anchor = hand;
				anchorTime = Time.time;
			}
			steady = Time.time - anchorTime >= SteadyTime;
		}
	}

	readonly Hand left = new Hand();
	readonly Hand right = new Hand();

	public bool LeftHandRaised { get { return left.raised; } }
	public bool LeftHandSteady { get { return left.steady; } }
	public bool RightHandRaised { get { return right.raised; } }
	public bool RightHandSteady { get { return right.steady; } }

	void Zig_UpdateUser(ZigTrackedUser user)
	{
		left.Update(user.LeftHand, user.LeftHip);
		right.Update(user.RightHand, user.RightHip);
	}
}
