/*
 * Sets each trail renderer's time by lerping zero to one at the curve-shaped time.
 */
using UnityEngine;

public class TrailTimeTransition : BaseTransition {

    public float zero;
    public float one;

    public TrailRenderer[] trails;

    public override void SetTime(float time)
    {
        foreach (TrailRenderer t in trails)
        {
            t.time = Mathf.Lerp(zero, one, curve.Evaluate(time));
        }
    }
}
