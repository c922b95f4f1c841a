// Stand-in for the ZigFu plug-in (Kinect / OpenNI for Unity): Zig, the component that brings the sensor into
// a scene (here nothing: ZigInput answers for the sensor), the depth image type and the depth resolutions.
using UnityEngine;

public class Zig : MonoBehaviour
{
}

/// <summary>One depth image of the sensor. The stand-in gives no image data, only whether a sensor is there.</summary>
public class ZigDepth
{
	internal ZigDepth()
	{
	}
}

public enum ZigResolution
{
	QVGA_320x240 = 1
}
