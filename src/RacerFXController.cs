/*
 * Runs a racer's visual effects. A player racer gets a particle burst when a coin is collected.
 * Shock and stun apply a debuff effect at a hardpoint and start a timeout, which Update checks
 * each frame to clear the effect. Init builds one copy of the boost effect per turbo hardpoint,
 * and the Show, Hide, time and color methods then act on all of those copies together. Update also
 * works out a trail opacity from the bank, engine and height curves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RacerFXController : MonoBehaviour
{
    Racer racer;

    public ParticleSystem coinParticles;
    public AnimationClip stunAnimation;
    public Ability shockedFX;
    public Ability stunnedFX;
    public Ability boostFX;

    public AbilityConfig boostConfig;
    
    /// <summary>
    /// Created only in Init, so HideBoost, ShowBoost, SetBoostTime and SetBoostColor need Init to
    /// have run first.
    /// </summary>
    Dictionary<Transform, Ability> boostFXInstances;

    /// <summary>
    /// These hold absolute Time.time values; an effect counts as expired once its value is earlier
    /// than the current time.
    /// </summary>
    float shockTimeOut = 0;
    float stunTimeOut = 0;
    float currentTime = 0;

    Transform debuffHardpoint = null;
    List<Transform> boostHardpoints;

    public AnimationCurve trailBankingOpacity = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve trailEngineOpacity = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve trailHeightOpacity = AnimationCurve.EaseInOut(0, 0, 1, 1);

    void Awake()
    {
        racer = GetComponent<Racer>();
    }

    void Start()
    {
        // Coin pickups are subscribed for the player's racer only.
        if(racer.isPlayer)
        {
            racer.OnCollect += new Racer.CollectionHandler(OnCollect);
        }
    }

    /// <summary>
    /// Needs the racer's model controller to be in place, since the hardpoints are read from it.
    /// </summary>
    public void Init()
    {
        boostFX = new Ability(boostConfig);

        debuffHardpoint = racer.modelController.GetHardpoint<Transform>(FXHardpoint.ID.EffectDebuff);
        boostHardpoints = racer.modelController.GetHardpoints<Transform>(FXHardpoint.ID.AbilityTurbo).ToList();
        boostFXInstances = new Dictionary<Transform, Ability>();
        // Each turbo hardpoint gets its own copy of the boost effect, which starts hidden.
        foreach (Transform t in boostHardpoints)
        {
            var boostInstance = boostFX.Copy();
            boostInstance.Hide(t, false);
            boostFXInstances.Add(t, boostInstance);
        }
    }

    public void SetTrailOpacity(float opacity)
    {
        foreach (VehicleContrailController t in racer.modelController.contrailControllers)
        {
            t.SetTrailAlpha(racer.engine.boostNormal);
        }
    }

    public void ApplyShock(float duration, float power)
    {
        // Taking the later of the two end times means a shorter shock never cuts an active one
        // short.
        shockTimeOut = Mathf.Max(shockTimeOut, Time.time + duration);
        racer.engine.shockPower = power;
        shockedFX.Show(debuffHardpoint, true);
    }

    public void ApplyStun(float power)
    {
        float time = 1.0f;

        stunTimeOut = Mathf.Max(stunTimeOut, Time.time + time);
        // Removes the fraction power of the engine power: a power of 0.25 leaves 75%.
        racer.engine.enginePower -= (racer.engine.enginePower * power);
        // Velocity loses half as much as the engine: a power of 0.25 removes 12.5%.
        racer.rigidbody.velocity -= (racer.rigidbody.velocity * 0.5f * power);
        stunnedFX.Show(debuffHardpoint, true);

        base.animation.Play(stunAnimation.name);
    }

    void OnDestroy()
    {
        // This runs for non-player racers too; removing a handler that was never added does
        // nothing to a C# event.
        racer.OnCollect -= new Racer.CollectionHandler(OnCollect);
    }

    void OnCollect(Collectable collectable)
    {
        if (collectable is Coin)
        {
            if (racer.cameraTarget.mode != CameraTarget.Mode.Cockpit) // HACK: check mode cockpit
            {
                // Emits a single particle at the coin, with size 3 and a lifetime of 0.25 s. Its
                // velocity is 1.5 times the racer's velocity plus 10 along the coin's up axis.
                coinParticles.Emit(collectable.transform.position, (this.racer.rigidbody.velocity * 1.5f) + (collectable.transform.up * 10), 3, 0.25f, Color.white);
            }
        }
    }

    void Update()
    {
        if (racer == null)
        {
            return;
        }

        this.currentTime = Time.time;

        // After the timeout, shock power is set back to zero every frame, and the effect is hidden
        // once.
        if(shockTimeOut < currentTime)
        {
            racer.engine.shockPower = 0;

            if (shockedFX.IsVisible)
            {
                shockedFX.Hide(debuffHardpoint, false);
            }
        }

        if(stunTimeOut < currentTime)
        {
            if (stunnedFX.IsVisible)
            {
                stunnedFX.Hide(debuffHardpoint, false);
            }
        }

        // Maps a turn of −1..1 onto 0..1 for the curve, so −1 gives 0, straight ahead gives 0.5
        // and +1 gives 1.
        float evaluateBank = trailBankingOpacity.Evaluate((1+racer.turnSmooth)/2);
        float evaluateEngine = trailEngineOpacity.Evaluate(racer.engine.engineNormal);
        float evaluateHeight = trailHeightOpacity.Evaluate(racer.engine.surfaceDistance);

        // The three factors are multiplied, so any one of them at 0 makes the combined opacity 0.
        float opacity = evaluateHeight * evaluateEngine * evaluateBank;

        // Passes whichever is larger, the combined opacity or the engine's overpower level.
        SetTrailOpacity(opacity > racer.engine.overpowerNormal ? opacity : racer.engine.overpowerNormal);
    }

    public void HideBoost()
    {
        foreach (var t in boostFXInstances)
        {
            if (t.Value.IsVisible)
            {
                t.Value.Hide(t.Key, false);
            }
        }
    }

    public void ShowBoost()
    {
        foreach (var t in boostFXInstances)
        {
            t.Value.Show(t.Key, true);
        }
    }

    public void SetBoostTime(float time)
    {
        foreach (var t in boostFXInstances)
        {
            t.Value.SetTime(time);
        }
    }

    public void SetBoostColor(Color color)
    {
        foreach (var t in boostFXInstances)
        {
            t.Value.SetColor(color);
        }
    }
}
