/*
 * While UIScaler's shared ratio differs from lastScale, copies the field of view computed by the
 * UIScaler on ServiceManager onto this camera.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UIScalerCamera : MonoBehaviour
{
    private float lastScale = -1;

    void Update()
    {
        if (!UIScaler.isEnabled)
            return;

        if (lastScale != UIScaler.ratio)
        {
            GetComponent<Camera>().fieldOfView = ServiceManager.Instance.GetComponent<UIScaler>().fieldOfView;
        }
    }
}
