// Stand-in for the ZigFu plug-in (Kinect / OpenNI for Unity): ZigTrackedUser, one user the sensor tracks,
// with the joints the game reads (hands and hips). Its listeners get "Zig_UpdateUser" every frame.
using System.Collections.Generic;
using UnityEngine;

public class ZigTrackedUser
{
	readonly List<GameObject> listeners = new List<GameObject>();

	internal ZigTrackedUser()
	{
	}

	internal Vector3 LeftHand { get; private set; }
	internal Vector3 RightHand { get; private set; }
	internal Vector3 LeftHip { get; private set; }
	internal Vector3 RightHip { get; private set; }

	public void AddListener(GameObject listener)
	{
		if (listener != null && !listeners.Contains(listener))
			listeners.Add(listener);
	}

	internal void SetJoints(Vector3 leftHand, Vector3 rightHand, Vector3 leftHip, Vector3 rightHip)
	{
		LeftHand = leftHand;
		RightHand = rightHand;
		LeftHip = leftHip;
		RightHip = rightHip;
	}

	internal void Notify()
	{
		listeners.RemoveAll(l => l == null);
		foreach (var listener in listeners.ToArray())
			listener.SendMessage("Zig_UpdateUser", this, SendMessageOptions.DontRequireReceiver);
	}
}
