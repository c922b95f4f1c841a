// Stand-in for the Oculus Rift Unity integration (DK1 era): OVRDevice, the headset and its tracking sensor.
// No headset is attached unless the host says one is (HeadsetPresent, host-facing: nothing in src/ sets it).
using UnityEngine;

public class OVRDevice : MonoBehaviour
{
	/// <summary>Host-facing: a headset (with its sensor) is attached.</summary>
	public static bool HeadsetPresent;

	public static bool IsHMDPresent()
	{
		return HeadsetPresent;
	}

	public static bool IsSensorPresent()
	{
		return HeadsetPresent;
	}
}
