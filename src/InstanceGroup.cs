/*
 * Pools GameObject instances per prefab so they can be reused instead of created again. Awake
 * builds the bookkeeping and registers the group with InstanceManager under its GameObject name.
 * Start pre-fills each configured prefab's stack with inactive clones parented under the group.
 * Spawn pops a pooled object or instantiates a fresh one, then records it as active along with the
 * prefab it came from. Recycle uses that record to push the object back onto the matching stack
 * and deactivate it.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using UnityEngine;

public class InstanceGroup : MonoBehaviour
{
	public StringTableValue groupName = null;
	public List<PrefabInstanceSettings> settings;
		
	private HashSet<GameObject> activeInstances;
	private Dictionary<GameObject, Stack<GameObject>> cachedInstances;
	private Dictionary<int, GameObject> activeCacheMap;
	private Transform cachedTransform;
	
	private void Awake()
	{
		cachedTransform = this.transform;
		// Made before the group registers, so Spawn and Recycle work before Start.
		activeInstances = new HashSet<GameObject>();
		cachedInstances = new Dictionary<GameObject, Stack<GameObject>>();
		activeCacheMap = new Dictionary<int, GameObject>();
		InstanceManager.RegisterGroup(this);
	}
	
	private void Start()
	{
		foreach (PrefabInstanceSettings setting in settings)
		{
			if (setting.prefab != null)
			{
				// A pool made by a Spawn before Start keeps what was recycled into it.
				if (!cachedInstances.ContainsKey(setting.prefab))
					cachedInstances[setting.prefab] = new Stack<GameObject>();
				for (int i = 0; i < setting.initalPoolSize; i++)
				{
					GameObject clone = UnityEngine.Object.Instantiate(setting.prefab, Vector3.zero, Quaternion.identity) as GameObject;

					clone.transform.parent = cachedTransform;
					clone.SetActive (false);
					
					cachedInstances[setting.prefab].Push(clone);
				}
			}
		}
	}
	
	public Transform Spawn(GameObject prefab, Vector3 position, Vector3 forward)
	{
		return Spawn(prefab, position, Quaternion.FromToRotation (Vector3.forward, forward));
	}
	
	/// <summary>
	/// A prefab not seen before gets an empty stack from GetCache, so its first spawns always
	/// instantiate, and freshly instantiated objects are not parented under the group.
	/// </summary>
	public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		Transform instance;
		GameObject instanceObject;
		Stack<GameObject> cache = GetCache (prefab);
		if (cache.Count > 0)
		{
			instanceObject = cache.Pop ();
			instance = instanceObject.transform;
			instance.position = position;
			instance.rotation = rotation;
			instanceObject.SetActive (true);
		}
		else
		{
			instanceObject = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
			instance = instanceObject.transform;
		}
		
		activeInstances.Add (instanceObject);
		activeCacheMap [instanceObject.GetInstanceID ()] = prefab;
		
		// Sent on every spawn so a reused object reruns its Start logic; objects with no Start
		// receiver cause no error.
		instanceObject.SendMessage ("Start",SendMessageOptions.DontRequireReceiver);

		return instance;
	}
	
	public void Recycle(Transform instance)
	{
		Recycle(instance.gameObject);
	}
	
	/// <summary>
	/// Objects that this group did not spawn, or has already recycled, are left untouched.
	/// OnRecycled goes out before SetActive(false), while the object is still active.
	/// </summary>
	public void Recycle(GameObject instance)
	{
		if (activeInstances.Remove(instance))
		{
			GameObject prefab;
			if (activeCacheMap.TryGetValue(instance.GetInstanceID (), out prefab))
			{
				Stack<GameObject> cache;
				if (cachedInstances.TryGetValue(prefab, out cache))
				{
					cache.Push(instance);
					instance.SendMessage ("OnRecycled",SendMessageOptions.DontRequireReceiver);
					instance.SetActive (false);
				}
			}
		}
	}
	
	private Stack<GameObject> GetCache(GameObject prefab)
	{
		Stack<GameObject> cache;
		if (!cachedInstances.TryGetValue(prefab, out cache))
		{
			// The added setting keeps a pool size of 0, and settings must be non-null here or Add
			// throws.
			PrefabInstanceSettings setting = new PrefabInstanceSettings();
			setting.prefab = prefab;
			settings.Add(setting);
			cache = new Stack<GameObject>();
			cachedInstances.Add(prefab, cache);
		}
		return cache;
	}
}

[Serializable]
public class PrefabInstanceSettings
{
	public GameObject prefab;
	public int initalPoolSize;
}
