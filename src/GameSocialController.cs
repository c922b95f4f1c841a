/*
 * Singleton that starts platform social authentication when the first component awakes and logs
 * whether it succeeded; later copies do nothing, and OnDestroy clears Instance only for the
 * registered component.
 */
using UnityEngine;

public class GameSocialController : MonoBehaviour
{
	public static GameSocialController Instance { get; private set; }

	static System.Action<bool> waiter;

	void Start()
	{
	}

	void Awake()
	{
		if (Instance != null)
		{
			return;
		}

		Instance = this;

		BindEvents();

		Init();
	}

	void OnDestroy()
	{
		if (Instance != this)
		{
			return;
		}

		UnbindEvents();

		Instance = null;
	}

	void Init()
	{
		Social.localUser.Authenticate((bool ok) => {
			Debug.Log("Game Social Authentication " + (ok ? "OK" : "failed"));
		});
	}

	void BindEvents()
	{
	}

	void UnbindEvents()
	{
	}
}
