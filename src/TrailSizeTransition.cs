/*
 * Sets the start and end widths of each trail renderer by lerping the matching TrailSize fields of
 * zero and one at the curve-shaped time.
 */
using System;
using UnityEngine;

public class TrailSizeTransition : BaseTransition
{
    [Serializable]
    public class TrailSize {
        public float startSize;
        public float endSize;
    }

    public TrailSize zero;
    public TrailSize one;

    public TrailRenderer[] trails;

    public override void SetTime(float time)
    {
        foreach (TrailRenderer t in trails)
        {
            t.startWidth = Mathf.Lerp(zero.startSize, one.startSize, curve.Evaluate(time));
            t.endWidth = Mathf.Lerp(zero.endSize, one.endSize, curve.Evaluate(time));
        }
    }
}
