// Stand-in for the ZigFu plug-in (Kinect / OpenNI for Unity): ZigDepthViewer, which would draw the depth
// image into a texture in BaseColor. The stand-in's sensor gives no depth frames, so no texture is made.
using UnityEngine;

public class ZigDepthViewer : MonoBehaviour
{
	public Color BaseColor = Color.white;
	public ZigResolution TextureSize = ZigResolution.QVGA_320x240;
	public Texture2D texture;
}
