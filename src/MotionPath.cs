/*
 * Moves targetTransform along a DirectionalCurve in a coroutine, advancing a distance by speed
 * each frame and placing the target at the curve point for that distance. Curve settings pass
 * straight through to the curve, and UpdatePath must be called after control points change. Pause
 * and Resume only toggle a flag that the coroutine polls. Events fire when the travelled fraction
 * of the path length crosses their eventTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Moves vehicles on a path
/// </summary>
/// <example>
/// To Refresh the path call motionPath.UpdatePath(); Call this anytime the control points change.
/// </example>
[ExecuteInEditMode]
public class MotionPath : MonoBehaviour {
	#region MOVEMENT SETTINGS
	public Transform targetTransform;
	
	[SerializeField]
	protected DirectionalCurve curve=new DirectionalCurve();
	public List<SimpleTransform> controlPoints { get { return curve.controlPoints; } set { curve.controlPoints=value; } }
	
	public float curveTension { get { return curve.tension; } set { curve.tension=value; } }	
	public float subdivisionAngle { get { return curve.subdivisionAngle; } set { curve.subdivisionAngle=value; } }	
	public float PathLength { get { return curve.CurveLength; } }
	
	public float speed=1.0f;
	
	public bool playOnEnable;
	public bool ignoreTimescale;
	
	public bool smoothRotations=true;
	public float rotationSmoothing=1.0f;
	public bool alwaysUpright=false;
	#endregion
	
	#region CUSTOM EVENTS
	public List<MotionPathEvent> events=new List<MotionPathEvent>();
	#endregion
	
	#region STATE
	protected bool isAnimating=false;
	protected bool paused=false;
	#endregion
	
	#region UPDATE PATH
	public void UpdatePath()
	{
		curve.UpdatePoints(transform);
	}
	#endregion
    	
	#region ON ENABLE
	bool throwException;
	void OnEnable()
	{
		throwException=false;
		if(playOnEnable) 
			Play();
	}
	#endregion
	
	#region ACCESSORS
	public SimpleTransform	GetPointAtDistance(float distance)
	{
		return curve.GetPointAtDistance(distance);
	}
	    
    /// <summary>
    /// Each call evaluates the curve once; GetPointAtDistance returns both position and rotation
    /// from a single evaluation.
    /// </summary>
    public Vector3 GetPositionAtDistance(float distance)
	{
		SimpleTransform result=curve.GetPointAtDistance(distance);
		return result.position;
	}
	
	public Quaternion GetRotationAtDistance(float distance)
	{
		SimpleTransform result=curve.GetPointAtDistance(distance);
		return result.rotation;
	}
	#endregion
	
    #region PLAY
    public void Play()
    {
        Play(0, curve.CurveLength);
    }

    public void Play( float startDistance, float endDistance )
    {
        // Stopping first means a new Play restarts the animation instead of running two animations
        // at once.
        if (isAnimating)
            base.StopAllCoroutines();

        base.StartCoroutine(this.Animate(startDistance, endDistance, speed) );        
    }
    #endregion
    
    #region STOP
    public void Stop()
    {
        base.StopAllCoroutines();
    }
    #endregion
    
    #region PAUSE
    public void Pause()
    {
		paused=true;
    }
	#endregion
	
	#region RESUME
	public void Resume()
	{
		paused=false;
	}
	#endregion

	#region ANIMATION EVENTS
    void CheckEvents( float previousTime, float currentTime )
    {
    	// Iterating over ToArray copies lets handlers change either list while it is being walked.
    	foreach (var _event in events.ToArray() ) {
			// An event fires when its time lies in (previous, current]. An event at 0 therefore
			// never fires when starting from 0, and during backward playback the interval is
			// empty, so no events fire.
			if (_event.eventTime > previousTime && _event.eventTime <= currentTime) {
				foreach (var ed in _event.eventDelegates.ToArray()) {
					if (ed.isValid) 
						ed.Execute();
				}
			}
		}
    }
    #endregion

    #region Coroutines
    IEnumerator Animate(float startDistance, float endDistance, float speed ) {
		if (targetTransform == null) yield break;
		this.isAnimating = true;
		float currentDistance = startDistance;
		float currentTime = Time.realtimeSinceStartup;
		float lastUpdateTime = currentTime;
		SimpleTransform targetOnCurve=curve.GetPointAtDistance(currentDistance);
		float deltaTime=0;

		Debug.Log("Before Snap");
		// The target snaps to the start point only after the current frame has finished rendering.
		yield return new WaitForEndOfFrame();				
		targetTransform.position = targetOnCurve.position;
		targetTransform.rotation = targetOnCurve.rotation;
		Debug.Log("After Snap");
        
        // Negating speed makes the distance fall toward a smaller end, and the loop picks its exit
        // test by the same comparison.
        if (endDistance < startDistance)
			speed = -speed;

		while (true)
        {
			if (targetTransform == null )
				break;

			if (startDistance < endDistance) {
				if (currentDistance >= endDistance)
					break;
			} else {
				if (currentDistance <= endDistance)
					break;
			}

			if (paused) {
				// Refreshing lastUpdateTime while paused keeps the paused time out of the next
				// real-time delta.
				lastUpdateTime = Time.realtimeSinceStartup;
				yield return null;
				continue;
			}

			currentTime = Time.realtimeSinceStartup;
            // With ignoreTimescale the delta is unscaled wall time; otherwise it is
            // Time.smoothDeltaTime, which follows timeScale.
            deltaTime = ignoreTimescale ? currentTime - lastUpdateTime : Time.smoothDeltaTime;
			lastUpdateTime = currentTime;
            
			float nextDistance = currentDistance + (speed * deltaTime);

			// Dividing by the curve length turns distances into a 0 to 1 fraction; for example, 10
			// units along a 20-unit path is 0.5.
			CheckEvents(currentDistance/curve.CurveLength,nextDistance/curve.CurveLength);

			currentDistance = nextDistance;

            targetOnCurve = curve.GetPointAtDistance(currentDistance);              
            targetTransform.position = targetOnCurve.position;

            // Slerp clamps its factor to 0..1, so with smoothing 1 and a 0.02 s frame the rotation
            // moves 2 percent of the way toward the curve's rotation.
            targetTransform.rotation = !smoothRotations ? targetOnCurve.rotation :
                Quaternion.Slerp(targetTransform.rotation, targetOnCurve.rotation, rotationSmoothing * deltaTime);

			yield return null;
		}
		this.isAnimating = false;
	}

	IEnumerator AnimateBackwards( float startDistance, float endDistance, float speed )
	{
		yield return null;
	}
    #endregion
}

/// <summary>
/// An event that occurs and is checked in the update loop
/// </summary>
/// <example>
/// var A:MotionPathEvent=new MotionPathEvent();
/// A.eventTime=0.50f; //Event occurs half way
/// motionPath.events.Add(A);
/// </example>
[System.Serializable]
public class MotionPathEvent
{
	/// <summary>
	/// A fraction of the path length, compared with distance divided by CurveLength.
	/// </summary>
	public float eventTime;

	public List<EventDelegate> eventDelegates=new List<EventDelegate>();
}
