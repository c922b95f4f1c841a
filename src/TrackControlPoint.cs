/*
 * Edit-mode component for one track control point. It holds links to its neighbours, its SoidArc
 * surface and the sampled segmentPoints that Track walks across point boundaries. The track
 * reference comes from Track.Instance in Awake; IsFirstPoint and IsLastPoint search the scene when
 * it is still unset. GetNormalAtRotation turns a curve time and a fraction of a full turn into a
 * world-space direction around the curve.
 */
using System;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class TrackControlPoint : MonoBehaviour
{
    private Mesh mesh;
    private MeshFilter meshFilter;
    public Transform cachedTransform;

    public Vector3 Position
    {
        get;
        private set;
    }

    public Vector3 Forward
    {
        get;
        private set;
    }

    public Vector3 InVector
    {
        get;
        private set;
    }

    public Vector3 OutVector
    {
        get;
        private set;
    }

    public Track track;
    public int index;

    public TrackControlPoint next;
    public TrackControlPoint previous;

    public SoidArc surface;

    public float inTangent = 75;
    public float outTangent = 75;

    public TrackPointInfo[] segmentPoints = new TrackPointInfo[]{ };

    public TrackPointInfo FirstPoint
    {
        // segmentPoints must hold at least one sample; FirstPoint and LastPoint throw when it is
        // empty.
        get { return segmentPoints[0]; }
    }

    public TrackPointInfo LastPoint
    {
        get { return segmentPoints.Last(); }
    }

    public bool IsFirstPoint
    {
        get
        {
            if (track == null)
            {
                // This covers the case where Awake ran before Track.Instance was assigned.
                track = FindObjectOfType<Track>();

                if (track == null)
                {
                    Debug.LogError("NUYLL TRACK!");
                }
            }

            return this == track.controlPoints[0];
        }
    }

    /**
       Is this is the last point in the Track?
    */
    public bool IsLastPoint
    {
        get
        {
            if (track == null)
            {
                track = FindObjectOfType<Track>();

                if (track == null)
                {
                    Debug.LogError("NUYLL TRACK!");
                }
            }

            return this == track.controlPoints[track.controlPoints.Length - 1];
        }
    }

    void Awake()
    {
        cachedTransform = transform;
        track = Track.Instance;
    }

    public enum SurfaceType
    {
        SolidPipe,
        Tunnel,
        Flat,
        Void
    }

    public Vector3 GetNormalAtRotation(float t, float r)
    {
        while (r < 0) r++;
        while (r > 1) r--;

        Vector3 normal = surface.curve.Direction(t);
        Quaternion rotation  = Quaternion.LookRotation(normal, surface.GetUpVector(t));

        
        float angle = r * 360 * Mathf.Deg2Rad;

        // r times 360 degrees gives the angle, so r 0 yields (0,1), the up side of the frame built
        // by LookRotation, and r 0.25 yields (1,0), its right side. The result is then turned into
        // world space by this transform.
        Vector2 pt = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));

        return transform.TransformDirection(Vector3.Normalize(rotation * pt));
    }
}
