/*
 * A camera target that moves along a FixedCameraPath, advancing by the distance its racer covers
 * and always looking at the racer. SetRacer must be called before Follow, because the follow loop
 * reads the racer's speed and position. Racer.Awake does this call.
 */
using UnityEngine;
using System.Collections;

public class FixedCameraTarget : CameraTarget
{
    public delegate void OnFixedCameraChangedHandler(Racer racer, FixedCameraTarget target);

    private Racer racer;

    public FixedCameraPath path
    {
        get;
        private set;
    }

    public static event OnFixedCameraChangedHandler OnFixedCameraChanged;

    protected override void Awake()
    {
        base.Awake();

        mode = Mode.Track;
    }

    public void SetRacer(Racer racer)
    {
        this.racer = racer;
        gameObject.name = "Camera Target - " + racer.gameObject.name;
    }

    public void Follow(FixedCameraPath path)
    {
        // Stopping existing coroutines first keeps only one follow loop running when a new path
        // replaces the old one.
        StopAllCoroutines();

        this.path = path;

        path.gameObject.SetActive(true);
        gameObject.SetActive(true);

        // Parenting to the path is needed because the start position is the path's first control
        // point, which lies in the path's space.
        transform.parent = path.transform;
        StartCoroutine(StartFollow());
    }

    /// <summary>
    /// The camera starts at the path's first point, and listeners are told of the change once.
    /// targetDistance then grows by racer speed × smoothDeltaTime each frame, and the placed
    /// distance eases toward it using path.smoothing. The loop ends only through StopAllCoroutines.
    /// </summary>
    public IEnumerator StartFollow()
    {
        float distance = 0;
        float targetDistance = 0;

        float velocity = 0;

        cachedTransform.localPosition = path.controlPoints[0];
        cachedTransform.LookAt(racer.cachedTransform.position);

        if (OnFixedCameraChanged != null)
        {
            OnFixedCameraChanged(racer, this);
        }

        while(true)
        {
            float targetDelta = racer.CurrentSpeed * Time.smoothDeltaTime;
            targetDistance += targetDelta;

            distance = Mathf.SmoothDamp(distance, targetDistance, ref velocity, path.smoothing);
            cachedTransform.position = path.curve.GetPointAtDistance(distance);

            cachedTransform.LookAt(racer.cachedTransform.position);
            yield return null;
        }
    }

    public void DestroySelf()
    {
        StopAllCoroutines();
        Destroy(gameObject);
    }
}
