/*
 * Drives one float property on every material of the listed renderers, lerping zero to one at the
 * curve-shaped time; materials without that property are skipped.
 */
using UnityEngine;

public class MaterialFloatTransition : BaseTransition
{
    public string propertyName;

    public float zero;
    public float one;

    public Renderer[] renderers;

    public override void SetTime(float time)
    {
        foreach (Renderer r in renderers)
        {
            foreach (Material m in r.materials)
            {
                if (m.HasProperty(propertyName))
                {
                    m.SetFloat(propertyName, Mathf.Lerp(zero, one, curve.Evaluate(time)));
                }
            }
        }
    }
}
