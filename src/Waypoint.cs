/*
 * A waypoint is a track point plus a target rotation stored as a fraction of a full turn, with a
 * random error range. Lerp blends two waypoints by distance along the track, allowing for
 * wrap-around past the lap end, and blends their rotations by the shortest angle. The nested
 * Comparer orders waypoints by track distance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Waypoint
{
    public TrackPointInfo point;
    /// <summary>
    /// Stored as a fraction of a full turn: Lerp multiplies it by 360 to work in degrees.
    /// </summary>
    public float rotation;
    public float rotationError = 0.1f;

    public Waypoint(TrackPointInfo point)
    {
        this.point = point;
    }

    public Waypoint Copy()
    {
        return new Waypoint(point.Copy()) { rotation = this.rotation, rotationError = this.rotationError };
    }

    public float GetRotation(Racer racer)
    {
        // Seeding from the racer's name and lap gives the same offset for a given racer on a given
        // lap, and a new one on the next lap.
        Random.seed = racer.name.GetHashCode() + racer.CurrentLap.GetHashCode();
        // The error is added within ±rotationError, then % 1 wraps values of 1 or more back below
        // 1.
        return (rotation + Random.Range(-rotationError, rotationError)) % 1.0f;
    }

    public static Waypoint Lerp(Track track, Waypoint a, Waypoint b, float t)
    {
        Waypoint l = new Waypoint(null);

        // When b is not further along than a, the segment crosses the lap end, so one track length
        // is added to b. For example, 950, 50 and length 1000 at t = 0.5 give 1000.
        float distance = b.point.distance > a.point.distance ? Mathf.Lerp(a.point.distance, b.point.distance, t) : Mathf.Lerp(a.point.distance, b.point.distance + track.trackLength, t);

        l.point = track.GetTrackPointAtDistance(distance);
        l.point.distance = distance;
        // Blends in degrees along the shorter way round. For example, 0.9 and 0.1 become 324° and
        // 36°, which gives 360° at t = 0.5 and a result of 1.0.
        l.rotation = Mathf.LerpAngle(a.rotation * 360, b.rotation * 360, t) / 360;
        l.rotationError = Mathf.LerpAngle(a.rotationError * 360, b.rotationError * 360, t) / 360;

        return l;
    }

    public class Comparer : IComparer<Waypoint>
    {
        public int Compare(Waypoint a, Waypoint b)
        {
            // Equal distances compare as 0; any other ordering comes from TrackPointInfo's >
            // operator.
            if (object.Equals(a.point.distance, b.point.distance))
            {
                return 0;
            }

            if (a.point > b.point)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }
}
