/*
 * Base for components that push a 0 to 1 time through curve onto some property; subclasses
 * override SetTime and may override SetColor.
 */
using UnityEngine;

public class BaseTransition : MonoBehaviour
{
    public AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    protected bool supportsColors = false;

    public virtual void SetTime(float time)
    {
        Debug.LogError("This should never be called");
    }

    public virtual void SetColor(Color color)
    {
    }
}
