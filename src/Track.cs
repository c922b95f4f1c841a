/*
 * Holds a looping track made of control points and a flat array of sampled points, and maps world
 * positions or travel distances onto it. Awake registers the component as the static Instance and
 * builds pointTree from points, so position lookups need points set before Awake.
 * FindNearestTrackPoint takes the nearest sample from the tree and refines along a neighbouring
 * segment. Distance lookups use pointDistanceCache to find the two samples around a distance and a
 * fraction between them, which the two At-distance methods turn into a curve time. Control points
 * and samples wrap at both ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Track : MonoBehaviour
{

    //Begin track modifiers
    public const string CONTROL_POINT_NAME = "Control Point ";

    public Texture overlayTexture;

    public LayerMask trackMask;

    public Vector3 checkPointSize = new Vector3(50, 50, 10);

    public TrackControlPoint[] controlPoints;

    public List<CheckPoint> checkPoints;

    public TrackPointTree pointTree;

    public float spawnHeight;

    public float spawnDistance;
    public float spawnDistanceSpacing;
    [Range(0, 1)]
    public float spawnAngle;

    [Range(0.05f, 0.66f)]
    public float spawnAngleSpacing = 0.15f;

    public bool updateSpawns = false;

    /**
       Track point sorting system
    */
    [SerializeField]
    public TrackPointInfo[] points;

    /**
       Cached polyline used to retrieve distance for each of the points
    */
    [SerializeField]
    public PolyLine pointDistanceCache;

    //Cached array of distances,
    //used for point sorting system
    [SerializeField]
    private float[] pointDistances;
    /***************************************/

    public static Track Instance
    {
        get;
        set;
    }

    public int Length
    {
        get
        {
            return controlPoints.Length;
        }
    }

    void Awake()
    {
        if (Instance != this)
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Debug.LogError("Multiple track instances!");
            }
        }

        if (points != null)
        {
            // pointTree is built only when points is set; FindNearestTrackPoint depends on it.
            pointTree = TrackPointTree.MakeFromPoints(points);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    [SerializeField]
    [HideInInspector]
    public List<VectorTransform> spawnPoints;

    [SerializeField]
    public List<RaceEventToggle> toggles;

    [SerializeField]
    public List<FixedCameraPath> postRacePaths;

    [SerializeField]
    public List<MotionPath> introPaths;

    public float trackLength;

    /**
       Takes a given position and searches all Track Points to find the 
       most closely related position on the track.
    */
    public TrackPointInfo FindNearestTrackPoint(Vector3 searchPoint)
    {
        int pointIndex = pointTree.FindNearest(searchPoint);

        TrackPointInfo info = points[pointIndex];
        TrackControlPoint curPoint = controlPoints[info.index];
        // The next sample is the following entry of the same control point's segmentPoints, or,
        // after its last entry, the first sample of curPoint.next.
        TrackPointInfo nextPointInfo = info.segment == curPoint.segmentPoints.Length - 1 ?  curPoint.next.FirstPoint : curPoint.segmentPoints[info.segment + 1];

        float dist = MathUtility.PointAlongSegment(searchPoint, info.position, nextPointInfo.position);
        // A positive result from MathUtility.PointAlongSegment is used as the blend factor toward
        // the next sample; otherwise the segment from the previous sample is used.
        if (dist > 0)
        {

            // A smaller next time means that sample lies on the following control point's curve,
            // so time is blended up to 1 instead: time 0.9 toward 0.0 at dist 0.5 gives 0.95.
            return new TrackPointInfo(info.index, info.segment, (info.time > nextPointInfo.time) ? Mathf.Lerp(info.time, 1, dist) : Mathf.Lerp(info.time, nextPointInfo.time, dist),
                 Mathf.Lerp(info.distance, info.distance + Vector3.Distance(info.position, nextPointInfo.position), dist),
                Vector3.Lerp(info.position, nextPointInfo.position, dist),
                Vector3.Slerp(info.forward, nextPointInfo.forward, dist),
                Vector3.Slerp(info.up, nextPointInfo.up, dist));
        }

        // Before segment 0, the previous sample is the last one of curPoint.previous.
        TrackPointInfo prevPointInfo = info.segment == 0 ? curPoint.previous.LastPoint : curPoint.segmentPoints[info.segment - 1];
        dist = MathUtility.PointAlongSegment(searchPoint, prevPointInfo.position, info.position);
        return new TrackPointInfo(prevPointInfo.index, prevPointInfo.segment, (prevPointInfo.time > info.time) ? Mathf.Lerp(prevPointInfo.time, 1, dist) : Mathf.Lerp(prevPointInfo.time, info.time, dist),
        Mathf.Lerp(prevPointInfo.distance, prevPointInfo.distance + Vector3.Distance(prevPointInfo.position, info.position), dist),
            Vector3.Lerp(prevPointInfo.position, info.position, dist),
            Vector3.Slerp(prevPointInfo.forward, info.forward, dist),
             Vector3.Slerp(prevPointInfo.up, info.up, dist));
    }

    /**
       These two methods return the next nad the prev Control Points,
       respectively, relative to a given control point.
    */
    public TrackControlPoint GetNextControlPoint(TrackControlPoint controlPoint)
    {
        // The search compares references and wraps from the last control point to the first; it
        // returns null when controlPoint is not in the array.
        for (int i = 0; i < controlPoints.Length; i++)
        {
            if (controlPoints[i] == controlPoint)
            {
                return i != controlPoints.Length - 1 ? controlPoints[i + 1] : controlPoints[0];
            }
        }

        return null;
    }

    public TrackControlPoint GetPreviousControlPoint(TrackControlPoint controlPoint)
    {
        for (int i = 0; i < controlPoints.Length; i++)
        {
            if (controlPoints[i] == controlPoint)
            {
                return i != 0 ? controlPoints[i - 1] : controlPoints[controlPoints.Length - 1];
            }
        }

        return null;
    }

    public static bool updatePending = true;

    /// <summary>
    /// Gets two point indices relative to a distance traveled along the track.
    /// </summary>
    public float GetPointIndicesNearDistance(float distance, out int prev, out int next)
    {

        // Wraps distance into 0 to trackLength: with trackLength 1000, -10 becomes 990 and 2100
        // becomes 100. The loops end only when trackLength is positive.
        while (distance < 0)
        {
            distance += trackLength;
        }

        while (distance > trackLength)
        {
            distance -= trackLength;
        }

        float percentage = 0;


        // The cache index returned for distance becomes prevIndex, and the one after it becomes
        // nextIndex.
        int prevIndex = pointDistanceCache.GetIndexBeforeDistance(distance);
        int nextIndex = prevIndex + 1;

        // When the cache returns its last index, the query moves to the first gap and distance is
        // shifted back one lap: 1000 on a 1000-long track becomes 0 between indices 0 and 1.
        if (prevIndex == pointDistanceCache.PointCount - 1)
        {
            prevIndex = 0;
            nextIndex = 1;
            distance -= trackLength;
        }


        float beforeDistance = pointDistanceCache.GetDistanceAtIndex(prevIndex);


        // AMExtensions.PercentageOf gets the distance past prevIndex and the length of the gap to
        // nextIndex; its result is returned as the fraction between the two samples.
        percentage = AMExtensions.PercentageOf(distance - beforeDistance, pointDistanceCache.GetDistanceAtIndex(nextIndex) - pointDistanceCache.GetDistanceAtIndex(prevIndex));

        // The last entry of points is paired with points[0], which closes the loop for callers
        // that index points.
        if (prevIndex == points.Length - 1)
        {
            nextIndex = 0;
        }


        prev = prevIndex;
        next = nextIndex;

        return percentage;
    }

    public VectorTransform GetTransformAtDistance(float distance, float tx, bool surfacePoint = false)
    {
        int prevIndex = 0;
        int nextIndex = 0;
        float percent = GetPointIndicesNearDistance(distance, out prevIndex, out nextIndex);


        TrackPointInfo prevInfo = points[prevIndex];
        TrackPointInfo nextInfo = points[nextIndex];
        TrackControlPoint controlPoint = controlPoints[prevInfo.index];

        float tFinal = 0;

        // A next time smaller than the previous one means the pair crosses into the next control
        // point, so the blend runs to 1.
        if (nextInfo.time < prevInfo.time)
        {
            tFinal = Mathf.Lerp(prevInfo.time, 1, percent);
        }
        else
        {
            tFinal = Mathf.Lerp(prevInfo.time, nextInfo.time, percent);
        }

        // The surface of the control point that owns prevInfo builds the transform; tx is passed
        // through unchanged.
        return controlPoint.surface.GetTransformInfo(tx, tFinal, controlPoint.transform, surfacePoint);
    }

    public TrackPointInfo GetTrackPointAtDistance(float distance)
    {
        int prevIndex = 0;
        int nextIndex = 0;
        float percent = GetPointIndicesNearDistance(distance, out prevIndex, out nextIndex);


        TrackPointInfo prevInfo = points[prevIndex];
        TrackPointInfo nextInfo = points[nextIndex];
        // Only time is interpolated. Index, segment, distance, position, forward and up stay those
        // of the earlier sample, and Copy resets lap to 0.
        TrackPointInfo finalInfo = prevInfo.Copy();

        if (nextInfo.time < prevInfo.time)
        {
            finalInfo.time = Mathf.Lerp(prevInfo.time, 1, percent);
        }
        else
        {
            finalInfo.time = Mathf.Lerp(prevInfo.time, nextInfo.time, percent);
        }

        return finalInfo;
    }
}
