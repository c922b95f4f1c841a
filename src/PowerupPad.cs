/*
 * Pickup pad that gives a racer without a powerup one random ability from abilityList, then goes
 * inactive for respawnTime seconds. While inactive, the collider, the cube and particle emission
 * are off, and the gate's _TintColor animates between color and hitColor.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class PowerupPad : Collectable {
    private Transform cachedTransform;
    public Renderer gateRenderer;
    public ParticleSystem particles;
    public GameObject cube;
    public Color color;
    public Color hitColor;
    public AnimationCurve colorCurve;
    public List <AbilityConfig> abilityList;
    private Material gateMat;
    private System.Random random;

    public float respawnTime = 3.0f;

    private void Awake() {
        base.Awake();
        random = new System.Random ();
        cachedTransform = transform;
        // Here gateRenderer is replaced by the renderer of the second deform source on the sibling
        // TrackPad, so the inspector value only matters before Awake, for example in OnDrawGizmos.
        gateRenderer = GetComponent <TrackPad>().deformSources [1].instance.GetComponent <Renderer> ();
        gateMat = gateRenderer.material;
    }

    protected override void Collect(Racer racer) {
        // A disabled collider means Respawn is still running, so the pad ignores collection until
        // it ends.
        if (collider.enabled) {
            base.Collect(racer);
            if (!racer.config.HasPowerup) {
                // Next(Count) returns a value from 0 to Count-1, so abilityList needs at least one
                // entry.
                AbilityConfig abilityConfig = abilityList[random.Next (abilityList.Count)];
                racer.config.SetPowerupAbility (abilityConfig);
                StartCoroutine(Respawn());
            }
        }
    }

    private IEnumerator Respawn() {
        collider.enabled = false;
        cube.SetActive (false);
        particles.enableEmission = false;
        float startTime = Time.time;
        float endTime = startTime + respawnTime;
        while (Time.time < endTime) {
            // For example, with respawnTime 3 and 1.5 s elapsed, the raw progress is 0.5 before
            // MathUtility.Interpolate reshapes it.
            float t = MathUtility.Interpolate (0, 1, (Time.time - startTime) / respawnTime, InterpolationMode.Smooth);
            gateMat.SetColor("_TintColor", Color.Lerp(color, hitColor, colorCurve.Evaluate(t)));
            yield return null;
        }
        particles.enableEmission = true;
        gateMat.SetColor("_TintColor", Color.Lerp(color, hitColor, colorCurve.Evaluate(0)));
        collider.enabled = true;
        cube.SetActive (true);
    }

    private void OnDrawGizmos () {
        if (gateRenderer != null) {
            gateRenderer.sharedMaterial.SetColor("_TintColor", color);
        }
    }
}
