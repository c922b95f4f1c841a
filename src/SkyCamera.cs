/*
 * Copies the active camera's rotation and field of view onto this camera, and scales its position
 * down so the sky layer moves less than the scene. CameraController's camera-changed event sets
 * the target camera, and a null camera disables the component. It starts disabled, so LateUpdate
 * runs only after a target camera has been supplied.
 */
using UnityEngine;

public class SkyCamera : MonoBehaviour {

	// Use this for initialization
    void Awake()
    {
        CameraController.OnCameraChanged -= new CameraController.CameraChangedEventHandler(OnCameraChanged);
        CameraController.OnCameraChanged += new CameraController.CameraChangedEventHandler(OnCameraChanged);

        cachedCamera = camera;
        cachedTransform = transform;
        // Starts disabled because LateUpdate reads targetTransform, which stays unset until the
        // first camera-changed event.
        this.enabled = false;
    }

    void OnDestroy()
    {
        CameraController.OnCameraChanged -= new CameraController.CameraChangedEventHandler(OnCameraChanged);
    }

    CameraController cameraController;
    Camera cachedCamera;
     Transform cachedTransform;

    private Transform targetTransform;
    private Camera targetCamera;

    public float movementScale=0.1f;

    private bool cameraIsActive = false;

    private void OnCameraChanged(Camera camera)
    {
        if (camera == null)
        {
            this.enabled = false;
        }
        else
        {
            this.enabled = true;
            this.targetCamera = camera;
            this.targetTransform = camera.transform;
            
        }
    }

    void LateUpdate()
    {
            // Uses the target's world position scaled down: with the default 0.1, a camera 100
            // units away puts this camera 10 units away locally.
            cachedTransform.localPosition = targetTransform.position * movementScale;
            cachedTransform.rotation = targetTransform.rotation;
            cachedCamera.fieldOfView = targetCamera.fieldOfView;
    }
}
