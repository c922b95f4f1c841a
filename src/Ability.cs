/*
 * Wraps one AbilityConfig as a usable power-up with a charge count and an optional visual
 * instance. Activate checks the racer, spends a charge and clears the racer's power-up when
 * charges run out. It then runs the config's Execute coroutine on the racer and invokes the stored
 * callback when that coroutine ends. Show and Hide spawn the prefab under a parent when needed and
 * toggle its FXController.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Ability 
{
	public AbilityConfig config { get; private set; }
	public FXController fxController { get; private set; }
	
	public GameObject instance { get; private set; }
	public GameObject prefab;
	public int charges;
	
	[HideInInspector] public Action callback;
	float time;

	public Ability(AbilityConfig config)
	{
		if(config == null)
		{
			Debug.LogError("Null Config!");
		}
		
		this.config = config;
		this.charges = config.charges;
		
		if(prefab == null)
			prefab = config.prefab;
	}

	public void SetTime(float time)
	{
		fxController.SetTime(time);
	}
	
	public void SetColor(Color color)
	{
		fxController.SetColor(color);
	}
	
	public bool Activate(Racer racer, Action onComplete)
	{
		if(!ValidateExecutionState(racer, this))
		{
			Debug.LogError("Execution State is invalid");
			return false;
		}
		
		charges--;
		
		if(charges <= 0)
		{
			racer.config.ClearPowerupAbility();
		}
		
		callback = onComplete;
		// Ability is not a MonoBehaviour, so the racer hosts the coroutine.
		racer.StartCoroutine(ActivateAbility(racer));
		return true;
	}
	
	/// <summary>
	/// Runs the effect again without spending a charge or replacing the stored callback.
	/// </summary>
	public void ApplyEffect(Racer racer)
	{
		racer.StartCoroutine(ActivateAbility(racer));
	}
	
	IEnumerator ActivateAbility(Racer racer)
	{
		yield return racer.StartCoroutine(config.Execute(racer, this));
		
		if(callback != null)
			callback();
	}
	
	public bool ValidateExecutionState(Racer racer, Ability ability)
	{
		if(racer == null)
		{
			Debug.LogError("Null Racer!");
			return false;
		}
		
		if(racer.config == null)
		{
			Debug.LogError("Null Racer Config!");
			return false;
		}
		
		if(racer.engine == null)
		{
			Debug.LogError("Null Racer Engine!");
			return false;
		}
		
		if(ability == null)
		{
			Debug.LogError("Null Ability!");
			return false;
		}
		
		if(ability.config == null)
		{
			Debug.LogError("Null Ability Config!");
			return false;
		}
		
		return true;
	}

	public void Show(Transform parent, bool shareInstances = true)
	{
		if(prefab == null && config == null)
		{
			Debug.LogError("Null Config or Prefab!");
			return;
		}
		
		if(instance == null || !shareInstances)
		{
			Spawn(parent);
		}
		
		if(fxController == null)
		{
			Debug.LogError("Null FX Controllers!");
			return;
		}
		
		fxController.Show();
	}
	
	public void Hide(Transform parent, bool destroyInstance = false)
	{
		// Spawning here makes sure there is an FXController to hide even if the ability was never
		// shown.
		if(instance == null)
		{
			Spawn(parent);
		}

		if(fxController == null)
		{
			Debug.LogError("Null Toggles!");
			return;
		}
		
		fxController.Hide();
		
		if(destroyInstance)
		{
			// After this, Unity's null comparison treats instance as null, so a later Show or Hide
			// spawns a new one.
			UnityEngine.Object.Destroy(instance.gameObject);
		}
	}

	public Ability Copy()
	{
		if(config == null)
		{
			Debug.LogError("Null Config!");
			return null;
		}
		
		// Charges come from the config, so a copy starts with the full count rather than the
		// current one.
		return new Ability(config);
	}
	
	public bool IsVisible
	{
		get
		{
			return instance != null && fxController != null && fxController.gameObject.activeInHierarchy;
		}
	}
	
	void Spawn(Transform parent)
	{
		if(instance == null)
		{
			if(prefab == null && config != null)
				prefab = config.prefab;
			
			instance = (GameObject)UnityEngine.Object.Instantiate(prefab);
			fxController = instance.GetComponent<FXController>();
			
			// The instance sits at the parent's origin with no local rotation, for example on a
			// racer hardpoint.
			instance.transform.parent = parent;
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localRotation = Quaternion.identity;
		}
	}
}
