// Stand-in for the ZigFu plug-in (Kinect / OpenNI for Unity): ZigInput, the sensor. With nothing attached
// there is no depth image (Depth is null) and no user. The host plays the sensor (host-facing statics,
// nothing in src/ calls them): SetSensor attaches it, SetUser puts a user in front of it or takes them
// away, SetJoints places the user's hands and hips, in millimetres as the Kinect reports them (x to the
// right, y up, z away from the sensor). Every frame ZigInput sends its listeners "Zig_UserFound" /
// "Zig_UserLost" (with the ZigTrackedUser) when the user comes or goes, and the tracked user sends its
// own listeners "Zig_UpdateUser" (with itself) while present.
using System.Collections.Generic;
using UnityEngine;

public class ZigInput : MonoBehaviour
{
	static ZigInput instance;
	static bool sensorAttached;
	static bool userPresent;
	static Vector3 leftHand, rightHand, leftHip, rightHip;
	static readonly ZigDepth depth = new ZigDepth();

	// The engine's Reset detaches the sensor and stands the user back in the default pose.
	static ZigInput()
	{
		Standing();
		EngineHost.OnReset += () =>
		{
			SetSensor(false);
			Standing();
		};
	}

	// A user standing straight, hands at hip height beside the body, 2 m from the sensor.
	static void Standing()
	{
		SetJoints(new Vector3(-300f, 0f, 2000f), new Vector3(300f, 0f, 2000f), new Vector3(-150f, 0f, 2000f), new Vector3(150f, 0f, 2000f));
	}

	readonly List<GameObject> listeners = new List<GameObject>();
	ZigTrackedUser user;

	/// <summary>The sensor's object, made (and kept across scene loads) on first use.</summary>
	public static ZigInput Instance
	{
		get
		{
			if (instance == null)
			{
				var host = new GameObject("ZigInput");
				DontDestroyOnLoad(host);
				instance = host.AddComponent<ZigInput>();
			}
			return instance;
		}
	}

	/// <summary>The latest depth image, or null when no sensor is attached.</summary>
	public static ZigDepth Depth
	{
		get { return sensorAttached ? depth : null; }
	}

	/// <summary>Host-facing: attaches or detaches the sensor (detaching takes the user away too).</summary>
	public static void SetSensor(bool attached)
	{
		sensorAttached = attached;
		if (!attached)
			userPresent = false;
	}

	/// <summary>Host-facing: a user steps in front of the sensor (attaching it) or leaves.</summary>
	public static void SetUser(bool present)
	{
		userPresent = present;
		if (present)
			sensorAttached = true;
	}

	/// <summary>Host-facing: the user's hand and hip positions, in millimetres.</summary>
	public static void SetJoints(Vector3 leftHandPosition, Vector3 rightHandPosition, Vector3 leftHipPosition, Vector3 rightHipPosition)
	{
		leftHand = leftHandPosition;
		rightHand = rightHandPosition;
		leftHip = leftHipPosition;
		rightHip = rightHipPosition;
	}

	/// <summary>Sends the object's components the sensor's messages; one already in view is reported found at once.</summary>
	public void AddListener(GameObject listener)
	{
		if (listener == null || listeners.Contains(listener))
			return;
		listeners.Add(listener);
		if (user != null)
			listener.SendMessage("Zig_UserFound", user, SendMessageOptions.DontRequireReceiver);
	}

	void Awake()
	{
		if (instance == null)
			instance = this;
	}

	void Update()
	{
		if (userPresent && user == null)
		{
			user = new ZigTrackedUser();
			user.SetJoints(leftHand, rightHand, leftHip, rightHip);
			Notify("Zig_UserFound", user);
		}
		else if (!userPresent && user != null)
		{
			var lost = user;
			user = null;
			Notify("Zig_UserLost", lost);
		}

		if (user != null)
		{
			user.SetJoints(leftHand, rightHand, leftHip, rightHip);
			user.Notify();
		}
	}

	void Notify(string message, ZigTrackedUser trackedUser)
	{
		listeners.RemoveAll(l => l == null);
		foreach (var listener in listeners.ToArray())
			listener.SendMessage(message, trackedUser, SendMessageOptions.DontRequireReceiver);
	}
}
