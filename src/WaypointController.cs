/*
 * Keeps the scene's list of waypoints and looks them up by distance along the track, wrapping
 * around the lap. Awake sets the static Instance, so the last one to wake wins, and makes sure the
 * list is not null. Lookups scan in list order and stop at the first match, so they assume
 * waypoints are sorted by point.distance in ascending order.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class WaypointController : MonoBehaviour
{

    public static WaypointController Instance
    {
        get;
        private set;
    }

    public bool alwaysShowGizmos = false;
    public Color gizmoColor = new Color(1, 0, 0, 1.0f);

    [SerializeField]
    public List<Waypoint> waypoints;
    
    void Awake()
    {
        Instance = this;
        if (waypoints == null)
        {
            waypoints = new List<Waypoint>();
        }
    }

    public Waypoint FindNearest(Vector3 point)
    {
        Track track = Track.Instance;

        if (track == null)
        {
            track = FindObjectOfType<Track>();
        }

        if (track == null)
        {
            return null;
        }

        // The nearest track point's distance decides the result, so this gives the first waypoint
        // at or beyond the point on the track.
        return GetNext(track.FindNearestTrackPoint(point).distance);
    }

    public Waypoint GetNext(float distance)
    {
        foreach (Waypoint waypoint in waypoints)
        {
            // An equal distance counts as a match. With waypoints at 100, 300 and 500, distance
            // 300 returns 300, and 600 wraps to 100.
            if (Equals(waypoint.point.distance, distance) || waypoint.point.distance > distance)
            {
                return waypoint;
            }
        }

        return waypoints.GetFirst();
    }

    public void GetPrevNext(float distance, out Waypoint prev, out Waypoint next)
    {
        // Throws on an empty list. prev ends as the last waypoint strictly before distance:
        // distance 350 gives prev 300 and next 500. Before all waypoints, both stay waypoints[0];
        // past all of them, next stays waypoints[0].
        next = prev = waypoints[0];

        foreach (Waypoint waypoint in waypoints)
        {
            if (Equals(waypoint.point.distance, distance) || waypoint.point.distance > distance)
            {
                next = waypoint;
                return;
            }
            else
            {
                prev = waypoint;
            }
        }
    }

    public Waypoint GetNext(Waypoint current)
    {
        return GetNext(current.point.distance);
    }

    public Waypoint GetPrevious(float distance)
    {
        // When no waypoint lies before distance, returns the last waypoint, wrapping across the
        // lap.
        for (int i = waypoints.Count - 1; i >= 0; i--)
        {
            Waypoint waypoint = waypoints[i];
            if (waypoint.point.distance < distance)
            {
                return waypoint;
            }
        }

       return waypoints.GetLast();
    }

    public Waypoint GetPrevious(Waypoint current)
    {
        return GetPrevious(current.point.distance);
    }
}
