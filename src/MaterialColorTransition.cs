/*
 * Tints the materials of the listed renderers by lerping between the colors zero and one at a
 * curve-shaped time. SetColor changes the hue of both endpoints, and SetTime writes the blended
 * color. Depending on useDefaultColorProperty, the target is either Material.color or the property
 * named propertyName.
 */
using UnityEngine;

public class MaterialColorTransition : BaseTransition
{
    public bool useDefaultColorProperty = false;

    public string propertyName = "_Color";

    public Color zero;
    public Color one;

    public Renderer [] renderers;

    /// <summary>
    /// Builds both endpoints from color, each combined through WithAlpha with that endpoint's
    /// current alpha, so zero.a and one.a are kept across a retint.
    /// </summary>
    public override void SetColor(Color color)
    {
        SetColors (color.WithAlpha(zero.a), color.WithAlpha(one.a));
    }

    public void SetColors(Color zero, Color one)
    {
        this.zero = zero;
        this.one = one;
    }

    public override void SetTime(float time)
    {
        // With the default EaseInOut curve, time 0.5 evaluates to 0.5 and gives the midpoint of
        // zero and one, while times 0 and 1 give the endpoints.
        Color final = Color.Lerp(zero, one, curve.Evaluate(time));

        if (useDefaultColorProperty)
        {
            SetColorByDefaultProperty(final);
        }
        else
        {
            SetColorByPropertyName(propertyName, final);
        }

        foreach (Renderer r in renderers)
        {
            foreach (Material m in r.materials)
            {
                if (m.HasProperty(propertyName))
                {
                    m.SetColor(propertyName, Color.Lerp(zero, one, curve.Evaluate(time)));
                }
            }
        }
    }

    /// <summary>
    /// Materials that lack the property are left unchanged, so a renderer can mix material types.
    /// </summary>
    private void SetColorByPropertyName(string name, Color color)
    {
        foreach (Renderer r in renderers)
        {
            foreach (Material m in r.materials)
            {
                if (m.HasProperty(name))
                {
                    m.SetColor(name, color);
                }
            }
        }
    }

    private void SetColorByDefaultProperty(Color color)
    {
        foreach (Renderer r in renderers)
        {
            foreach (Material m in r.materials)
            {
                if (m.HasProperty("_Color"))
                {
                    m.color = color;
                }
            }
        }
    }
}
