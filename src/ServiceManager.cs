using System.Collections;
using UnityEngine;

/// <summary>
/// Services singleton kept across scenes. It holds the GameSettings asset and the audio manager
/// prefab (AudioManager spawns itself from it), hands rewards and purchases on to the profile, the
/// wallet and the play state, and runs coroutines that must outlive the object starting them. The
/// first Awake seeds the profile, so a first run has the default unlocks.
/// </summary>
public class ServiceManager : MonoBehaviour
{
	public GameSettings settings;
	public AudioManager audioManagerPrefab;

	public static ServiceManager Instance { get; private set; }

	public static GameSettings Settings
	{
		get { return Instance.settings; }
	}

	void Awake()
	{
		// The first manager wins; a copy brought in by a later scene removes itself.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);

		ProfileManager.InitDataIfRequired();
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// A reward may unlock a key, pay coins and grant the video boost, each part handled by its
	/// owner.
	/// </summary>
	public static void Apply(Reward reward)
	{
		ProfileManager.Apply(reward);
		ShopService.Apply(reward);
		PlayState.Apply(reward);
	}

	public static void Apply(StoreProduct product)
	{
		ProfileManager.Apply(product);
		ShopService.Apply(product);
	}

	public static void Dispatch(IEnumerator routine)
	{
		Instance.StartCoroutine(routine);
	}
}
