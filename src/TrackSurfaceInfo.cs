/*
 * Plain container pairing a surface position with a rotation, both set in the constructor.
 */
using UnityEngine;

public class TrackSurfaceInfo
{

    public TrackSurfaceInfo(Vector3 position, Quaternion rotation)
    {
        this.position = position;
        this.rotation = rotation;
    }

    public Vector3 position;
    public Quaternion rotation;
}
