/*
 * Serializable sample of the track: which control point and segment it belongs to, its curve time,
 * its distance along the track, and its position, forward and up vectors. Ordering by distance is
 * provided both through Comparer and through the < and > operators. There are helpers to copy a
 * sample, to measure the angle of a normal around forward, and to test where the sample sits among
 * Track.Instance's control points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable()]
public class TrackPointInfo {

    public class Comparer : IComparer<TrackPointInfo> {

        public int Compare(TrackPointInfo a, TrackPointInfo b)
        {
            // Equal distances compare as 0 only when they match exactly as floats; otherwise the
            // order follows distance through the > operator.
            if (Equals(a.distance, b.distance)) return 0;
            if (a > b) return 1;
            return -1;
        }
    }

    /**
       Index into Track's controlPoints array.
    */
    public int index;

    /**
       Segment between Control Points, index into 
       controlPoint's segmentPoint array.
    */
    public int segment;

    /**
       Time Value used for defining it's forward and up vectors
    */
    public float time;

    /**
       Distance along the track
    */
    public float distance;

    /**
       Position vector3
    */
    public Vector3 position;
    /**
       forward vector used for steering, turning, punching, racing.
    */
    public Vector3 forward;
    /**
       Up vector for rotating racers and certain GameObjects
    */
    public Vector3 up;

    internal int closestSegment = -1;
    internal float closestTime = -1;

    public int lap;

    /// <summary>
    /// Indexes 0, 1 and 2 map to the x, y and z of position.
    /// </summary>
    public float this[int i] {
        get
        {
            return position[i];
        }
        set
        {
            position[i] = value;
        }
    }

    public TrackPointInfo(int index,  int segment, float time, float distance, Vector3 position, Vector3 forward, Vector3 up)
    {
        this.index = index;
        this.segment = segment;
        this.time = time;
        this.distance = distance;
        this.position = position;
        this.forward = forward;
        this.up = up;
        lap = 0;
    }

    /// <summary>
    /// Only the seven constructor fields carry over: lap becomes 0, closestSegment and closestTime
    /// become -1.
    /// </summary>
    public TrackPointInfo Copy()
    {
        return new TrackPointInfo(index, segment, time, distance, position, forward, up);
    }

    public float GetRotation(Vector3 normal)
    {
        // Measures the angle of normal around forward, starting from -up, and maps the range -π to
        // π onto 0 to 1. For example, normal equal to -up gives angle 0 and returns 0.5.
        float det = Vector3.Dot(normal, Vector3.Cross(-up, forward));
        float dot = Vector3.Dot(normal, -up);
        float angle = Mathf.Atan2(det, dot);

        return angle / Mathf.PI * 0.5f + 0.5f;
    }

    public static TrackPointInfo Lerp(TrackPointInfo a, TrackPointInfo b, float t) 
    {
        return null;
    }

    public bool IsFirstSegmentPoint
    {
        get
        {
            // == here compares references, so a Copy of the first sample does not count as the
            // first sample.
            return this == Track.Instance.controlPoints[index].FirstPoint;
        }
    }

    public bool IsLastSegmentPoint
    {
        get
        {
            return this == Track.Instance.controlPoints[index].LastPoint;
        }
    }

    public bool IsFirstControlPoint
    {
        get
        {
            return index == 0;
        }
    }

    public bool IsLastControlPoint
    {
        get
        {
            return index == Track.Instance.controlPoints.Length - 1;
        }
    }

    public override string ToString()
    {
        return string.Format("[i:{0}, s:{1}, pos:{2}]", index, segment, position);
    }

    public static bool operator <(TrackPointInfo a, TrackPointInfo b) {
        // Null sorts before any instance, and two nulls are not less than each other.
        if (a == null && b == null) return false;
        if (a == null) return true;
        if (b == null) return false;
        return a.distance < b.distance;
    }

    public static bool operator >(TrackPointInfo a, TrackPointInfo b)
    {
        return b < a;
    }
}
