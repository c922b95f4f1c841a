/*
 * Sets the startColor of each listed particle system to the lerp of zero and one at the
 * curve-shaped time; SetColor retints both endpoints and keeps their alphas through WithAlpha.
 */
using UnityEngine;

public class ParticleSystemColorTransition : BaseTransition
{

    private string propertyName;

    public Color zero;
    public Color one;

    public ParticleSystem[] particleSystems;

    public override void SetColor(Color color)
    {
        SetColors(color.WithAlpha(zero.a), color.WithAlpha(one.a));
    }

    public void SetColors(Color zero, Color one)
    {
        this.zero = zero;
        this.one = one;
    }

    public override void SetTime(float time)
    {
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            particleSystem.startColor = Color.Lerp(zero, one, curve.Evaluate(time));
        }
    }
}
