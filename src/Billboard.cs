/*
 * Turns this object every frame to share the rotation of the camera that renders the Default
 * layer. The camera is looked up once in Start; if none is found, a warning is logged and
 * LateUpdate leaves the object alone. Rotation is written in LateUpdate, which runs after all
 * Update calls of the frame.
 */
using UnityEngine;

using Debug = UnityEngine.Debug;

public class Billboard : MonoBehaviour {

    private static readonly string mainCameraLayer = "Default";

    [HideInInspector]
    public Transform cachedTransform;

    [HideInInspector]
    private Transform targetTransform;
    private Camera targetCamera;

    void Awake()
    {
        cachedTransform = transform;
    }

    void Start()
    {
        // The layer name is turned into a layer index for NGUITools; the lookup runs only once, so
        // a camera created later is not picked up.
        targetCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer(mainCameraLayer));

        if (targetCamera == null)
        {
            Debug.LogWarning("Could not find camera on layer " + mainCameraLayer + " for billboard");
        }
        else
        {
            targetTransform = targetCamera.transform;
        }
    }
    

    void LateUpdate()
    {
        if (targetCamera == null)
        {
           return;
        }

        cachedTransform.forward = -targetCamera.transform.forward;
        cachedTransform.rotation = targetCamera.transform.rotation;
    }
}
