/*
 * Pickup pad that applies an Ability built from abilityConfig to the collecting racer and flashes
 * its gate's tint. Awake takes the gate renderer from the sibling TrackPad's second deform source
 * and keeps that renderer's own material instance. Collect runs the base checks, applies the
 * effect, then starts Animate, which blends the tint from color toward hitColor along colorCurve
 * over duration seconds.
 */
using UnityEngine;
using System.Collections;


public class BoostPad : Collectable
{

    // Components
    private Transform cachedTransform;
    public Renderer gateRenderer;
    
    // Animation
    public Color color;
    public Color hitColor;
    public AnimationCurve colorCurve;
    public AnimationCurve scaleCurve;
    public AnimationCurve alphaCurve;
    public float duration = 1f;

    public AbilityConfig abilityConfig;

    Material gateMat;
    bool isAnimating = false;

	protected override void Awake () 
    {
        base.Awake();

        cachedTransform = transform;
        // Needs a TrackPad on this object with at least two deform sources, the second of which
        // has a spawned instance carrying a Renderer.
        gateRenderer = GetComponent<TrackPad>().deformSources[1].instance.GetComponent<Renderer>();
        // Reading material gives this renderer its own instance, so tinting one pad leaves other
        // pads that share the material untouched.
        gateMat = gateRenderer.material;
	}

    protected override void Collect(Racer racer)
    {
        base.Collect(racer);
        Ability boostPadAbility = new Ability(abilityConfig);
        boostPadAbility.ApplyEffect(racer);

        // A hit during a running animation still applies the ability but does not restart the
        // flash.
        if (!isAnimating)
            StartCoroutine(Animate());
    }

    IEnumerator Animate()
    {
        isAnimating = true;
        
         float startTime = Time.time;
         float endTime = startTime + duration;
         while (Time.time < endTime)
         {
             // Normalised time runs from 0 to 1 across duration and is smoothed before feeding the
             // colour curve.
             float t = MathUtility.Interpolate(0f, 1f, ((Time.time - startTime) / duration), InterpolationMode.Smooth);
             gateMat.SetColor("_TintColor", Color.Lerp(color, hitColor, colorCurve.Evaluate(t)));
             yield return null;
         }

        isAnimating = false;
        // Ends on the curve's value at 0, the tint the pad rests at between hits.
        gateMat.SetColor("_TintColor", Color.Lerp(color, hitColor, colorCurve.Evaluate(0f)));
    }

    void OnDrawGizmos()
    {
        if (gateRenderer != null)
        {
            // In the editor this writes to the shared material, so every renderer using it shows
            // the resting colour.
            gateRenderer.sharedMaterial.SetColor("_TintColor", color);
        }
    }
}
