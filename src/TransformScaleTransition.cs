/*
 * Sets the local scale of every listed transform to the lerp of zero and one at the curve-shaped
 * time.
 */
using UnityEngine;

public class TransformScaleTransition : BaseTransition
{
    public Vector3 zero;
    public Vector3 one;

    public Transform[] transforms;
    
    public override void SetTime(float time)
    {
        foreach (Transform t in transforms)
        {
            t.localScale = Vector3.Lerp(zero, one, curve.Evaluate(time));
        }
    }
}
