/*
 * Marks a point a camera can follow, with per-target mode, orientation, smoothing, field-of-view
 * range and shake settings. At start it moves itself directly under the Racer found among its
 * parents.
 */
using UnityEngine;

public class CameraTarget:MonoBehaviour 
{	
	public enum Orientation
    {
        WorldUp,
        ObjectUp
    }
	
	public enum Mode
	{
		ChaseClose = 10,
		ChaseFar = 20,
		Cockpit = 30,
		RearWing = 40,
		MainWing = 50,
		Vanity = 60,
		Track = 100		
	}
	
	[HideInInspector] public Transform cachedTransform;
	
	public bool overrideFOV;
	public bool overrideShake;
	
	public Orientation orientation;
	public Mode mode;
	public Transform target;
	
	public float positionSmoothing = 0f;
	public float rotationSmoothing = 0f;

	public float fovMin = 65f;
	public float fovMax = 90f;

	public float shakePositionPower = .03f;
	public float shakeRotationPower = .03f;
	
	protected virtual void Awake()
	{
		cachedTransform = transform;
	}

    private void Start()
    {
        Racer racer = transform.FindComponentInParents<Racer>();
        if (racer)
        {
            // Reparenting removes any parents in between, so the target follows the racer's own
            // transform. Without a racer, it stays where it is.
            transform.parent = racer.transform;
        }
    }
}
