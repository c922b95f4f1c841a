/*
 * Turns the camera in each LateUpdate to face a target transform, either easing toward it or
 * snapping. Reset points the target back at defaultPosition and clears the drag pivot's rotation.
 * DragView switches the target to dragViewTransform and yaws that pivot.
 */
using UnityEngine;

/// <summary>
/// This camera smoothly tracks a target
/// </summary>

public class PlaneCameraManager : MonoBehaviour
{
    public Transform target;
	public Transform dragViewTransform;
	public Transform dragViewPivot;
    Transform _myTransform;
	
	public Transform defaultPosition;

    public float damping = 6.0f;
    public bool smooth = true;
    public string property = string.Empty;
	
	public float sentitivity = 0.3f;
	
	public void Reset(bool immediate = false) {
		target = defaultPosition;
		dragViewPivot.localRotation = Quaternion.identity;
		if(immediate)
			_myTransform.LookAt(target);
	}
	
	public void LookAt(Transform newTarget) {
		target = newTarget;
	}
	
    void Awake()
    {
        // The cached transform must be set before Reset(true), because Reset uses it to snap the
        // view.
        _myTransform = transform;
		Reset(true);
    }
	// Use this for initialization
	void Start () {
	}
	
    void LookAtUpdate()
    {		
        if (target)
        {
            if (smooth)
            {
                Quaternion rot = Quaternion.LookRotation(target.position - _myTransform.position);
                // The blend factor is deltaTime times damping. At 60 fps with damping 6, each
                // frame closes about a tenth of the remaining angle.
                _myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rot, Time.deltaTime * damping);
            }
            else
            {
                _myTransform.rotation = Quaternion.FromToRotation(Vector3.forward, (new Vector3(target.position.x, target.position.y, target.position.z) - _myTransform.position).normalized);
            }
        }
    }
	
	public void DragView(Vector2 delta) {
		target = dragViewTransform;
		float rotationY = Mathf.Clamp(delta.x / Screen.width * sentitivity, -179, 179);
		dragViewPivot.eulerAngles += new Vector3(0, rotationY, 0);
	}
	
    void LateUpdate()
    {
        LookAtUpdate();
    }
}
