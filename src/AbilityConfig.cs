/*
 * Defines power-up behaviours as ScriptableObject assets. The abstract base holds the shared
 * prefab, hardpoint id, charge count and AI use delays, and each subclass implements Execute as a
 * coroutine that Ability runs on the racer. The subclasses boost the engine, send a projectile
 * along the track, widen the coin pickup radius, change the ability recharge factor, or shock
 * nearby racers. Three of them show their effect at the racer's hardpoint and hide it when done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbilityConfig:ScriptableObject
{
	/// <summary>
	/// This is the delay in seconds before an AI racer that holds no power-up checks again.
	/// </summary>
	public static float aiTimeoutDefault = 5f;
	
	public GameObject prefab;
	public Ability ability;
	public string spriteName;
	
	public abstract IEnumerator Execute(Racer racer, Ability ability);
	
	public FXHardpoint.ID id = FXHardpoint.ID.AbilityTurbo;
	public int charges = 1;
	
	/// <summary>
	/// These bound the random delay after an AI racer uses this power-up.
	/// </summary>
	public float aiTimeoutMin = .5f;
	public float aiTimeoutMax = 1.5f;
}

public class AbilityTurbo:AbilityConfig
{
	public float turboPower = 20f;
	public float duration = 4f;

	public AnimationCurve particleSystemAlphaCurve;
	public AnimationCurve lineRendererWidthCurve;
	public AnimationCurve lineRendererTimeCurve;
	public AnimationCurve scaleCurve;
	
	Action callback;
	ParticleSystem particles;
	
	public override IEnumerator Execute(Racer racer, Ability ability)
	{
		IEnumerable<Transform> hardpointTransform = racer.modelController.GetHardpoints<Transform>(id);

		// The boost runs inside the engine, so the coroutine ends at once.
		racer.engine.SetBoost(duration);
		
		yield break;
	}
}

public class AbilityStun : AbilityConfig
{	
	public float stunPower = .5f;
	public float radius = 10f;
	public float duration = 4f;
	
	public float projectileSpeed = 30f;
	public AnimationCurve radiusCurve;
	
	public AnimationCurve alphaCurve;
	
	public override IEnumerator Execute (Racer racer, Ability ability)
	{
		Transform hardpoint = racer.modelController.GetHardpoint<Transform>(id);
		
		// Each use spawns its own copy of the prefab instead of the Ability's shared instance, so
		// several projectiles can exist at once.
		GameObject instance = (GameObject)UnityEngine.Object.Instantiate(prefab);
		FXController fxController = instance.GetComponent<FXController>();
		Transform fxTransform = fxController.transform;
		
		ProjectileStun projectile = fxController.projectile as ProjectileStun;
		
		if(projectile == null)
		{
			Debug.LogError("No FXProjectile!");
			UnityEngine.Object.Destroy(instance);
			yield break;
		}
		
		projectile.owner = racer;
		projectile.stunPower = stunPower;
		
		fxController.Show();
		
		float currentTime = 0;
	
		Vector3 pos = racer.trackPointInfo.position;
		
		float projectileDistance = racer.trackPointInfo.distance;
		// The speed is fixed at launch as projectileSpeed plus the racer's speed at that moment,
		// so the projectile starts projectileSpeed faster than its owner.
		float speed = projectileSpeed + racer.rigidbody.velocity.magnitude;

		float rotation = racer.engine.rotationNormal;
		
		while(currentTime < duration)
		{
			// A destroyed projectile compares equal to null in Unity, which ends the flight early.
			if(projectile == null)
			{
                break;
			}
			
			currentTime += Time.deltaTime;
			
			projectileDistance += speed * Time.deltaTime;
			
			VectorTransform st = Track.Instance.GetTransformAtDistance(projectileDistance, rotation, true);
			
			// The position is raised along the track's up vector by half the radius plus 0.5, so a
			// radius of 10 gives 5.5 units.
			pos = st.position + st.up * radius * .5f + st.up * .5f;

			fxTransform.position = pos;
			
			yield return null;
		}
		
		if(instance != null)
		{
			UnityEngine.Object.Destroy(instance);
		}
	}
}

public class AbilityMagnet : AbilityConfig
{	
	Action callback;
	ParticleSystem particles;

	public float radius = 10f;
	public float duration = 10f;
	
	public override IEnumerator Execute (Racer racer, Ability ability)
	{
		Transform hardpoint = racer.modelController.GetHardpoint<Transform>(id);
		
		ability.Show(hardpoint, true);
		
		// A negative duration makes the effect last until the coroutine is stopped.
		float endTime = duration < 0 ? float.MaxValue : Time.time + duration;
		
		while(Time.time < endTime)
		{	
			// The radius is set every frame so the wider radius holds for the whole duration.
			// Afterwards it returns to the racer's coinCollectionRadius.
			racer.coinCollider.radius = radius;
			yield return null;
		}
		
		ability.Hide(hardpoint, false);
		racer.coinCollider.radius = racer.coinCollectionRadius;
	}
}

public class AbilityEnergy : AbilityConfig
{	
	Action callback;
	ParticleSystem particles;

	public float rechargeFactor = .5f;
	public float duration = 10f;
	
	public override IEnumerator Execute (Racer racer, Ability ability)
	{
		Transform hardpoint = racer.modelController.GetHardpoint<Transform>(id);

		ability.Show(hardpoint, true);
		
		float endTime = duration < 0 ? float.MaxValue : Time.time + duration;
			
		while(Time.time < endTime)	
		{	
			racer.abilityRechargeFactor = rechargeFactor;
			yield return null;
		}
		
		racer.abilityRechargeFactor = 1;
		
		ability.Hide(hardpoint, false);
	}
}

public class AbilityShock : AbilityConfig
{	
	ParticleSystem particles;

	public LayerMask layerMask;
	public float shockPower = 20f;
	public float radius = 50f;
	public AnimationCurve radiusCurve;
	public float animationTime = .5f;
	public float duration = 5f;
	public float speed = 10f;
	
	public override IEnumerator Execute (Racer racer, Ability ability)
	{
		Transform hardpoint = racer.modelController.GetHardpoint<Transform>(id);
		
		float currentTime = 0;
 		
		ability.Show(hardpoint, true);
		
		while(currentTime < animationTime)
		{
			currentTime += Time.deltaTime;
			
			float t = currentTime / animationTime;
			// The sphere grows along radiusCurve over animationTime, scaled by radius.
			float rt = radiusCurve.Evaluate(t) * radius;
			
			Collider[] colliders = Physics.OverlapSphere(racer.cachedTransform.position, rt, layerMask);
			
			foreach(var collider in colliders)
			{
				var r = collider.transform.FindComponentInParents<Racer>();

				// The owner is skipped, and so are racers whose shocked effect is already visible,
				// so such a racer is not shocked again while that effect shows.
				if(r != null && r != racer && !r.fxController.shockedFX.IsVisible)
				{
					r.ApplyShock(duration, shockPower);
				}
			}
			
			ability.SetTime(t);
			
			yield return null;
		}
		
		ability.Hide(hardpoint);
	}
}
