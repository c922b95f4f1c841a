/*
 * Places this object's local z between minZ and maxZ according to UIScaler's shared ratio,
 * updating only when the ratio changes.
 */
using UnityEngine;

public class UIScaleTransform : MonoBehaviour
{
    public bool positionZ;
    public float minZ;
    public float maxZ;

    /// <summary>
    /// Starting at -1 makes the first check differ from any ratio other than -1.
    /// </summary>
    private float lastScale = -1;

	void Start ()
    {
	}

	void Update ()
    {
        if (!UIScaler.isEnabled)
            return;

        if (lastScale != UIScaler.ratio)
        {
            lastScale = UIScaler.ratio;

            // Mathf.Lerp clamps the ratio to 0..1; with positionZ off, the current z is kept.
            float z = positionZ ? Mathf.Lerp(minZ, maxZ, UIScaler.ratio) : transform.localPosition.z;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
        }
	}
}
