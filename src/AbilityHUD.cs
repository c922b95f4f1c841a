using System.Collections;
using UnityEngine;

/// <summary>
/// Simple HUD to display the current player ability powerup <see cref="Ability"/>.
/// </summary>
public class AbilityHUD : BaseHUD
{
	/// <summary>
	/// The singleton instance of the AbilityHUD.
	/// </summary>
	public static AbilityHUD Instance { get; private set; }

	#region Vars
	/// <summary>
	/// <see cref="TweenToggle"/> used to show/hide the UI.
	/// </summary>
	public TweenToggle toggle;
	/// <summary>
	/// The <see cref="UISprite"/> for the button icon.
	/// </summary>
	public UISprite iconSprite;
	/// <summary>
	/// The UI <see cref="UIButton"/>.
	/// </summary>
	public UIButton button;
	/// <summary>
	/// UI <see cref="UILabel"/> for displaying the number of charges of a <see cref="Ability"/> left.
	/// </summary>
	public UILabel chargesLabel;

	/// <summary>
	/// <see cref="TrailRenderer"/> for the UI glow effect.
	/// </summary>
	public TrailRenderer trail;

	/// <summary>
	/// The world space <see cref="Transform"/> of the <see cref="UIButton"/> (must match position!).
	/// </summary>
	public Transform targetTransform;
	/// <summary>
	/// <see cref="ParticleSystem"/> for the ability display icon effect.
	/// </summary>
	public ParticleSystem displayParticles;
	/// <summary>
	/// <see cref="ParticleSystem"/> for the icon active effect.
	/// </summary>
	public ParticleSystem activeParticles;
	/// <summary>
	/// <see cref="ParticleSystem"/> for the icon press effect.
	/// </summary>
	public ParticleSystem activateParticles;
	
	/// <summary>
	/// The <see cref="Racer"/> that the HUD is associated with.
	/// </summary>
	private Racer racer;

	/// <summary>
	/// <see cref="MaterialColorTransition"/> between the given racer color and white.
	/// </summary>
	private MaterialColorTransition trailColorTransition;

	/// <summary>
	/// Whether or not the HUD should be visible.
	/// </summary>
	private bool isVisible;

	/// <summary>
	/// The setup time in seconds, the delay after the icon effect starts before showing the ability icon.
	/// </summary>
	public float buttonShowDelay = .2f;

	#endregion
	/// <summary>
	/// Awake hides the panel at once; it is shown only after the player gains a powerup.
	/// </summary>
	void Awake()
	{
		Instance = this;
		// Unsubscribed in OnDestroy.
		RaceController.OnRaceEnd += OnRaceEnd;
		toggle = GetComponentInChildren<TweenToggle>();
        toggle.Hide(false);

		trailColorTransition = trail.GetComponent<MaterialColorTransition>();
	}

	void Start()
	{
		racer = RaceController.Instance.Player;
	}

	/// <summary>
	/// Does nothing when the visibility is unchanged, because Update calls this every frame.
	/// </summary>
	private void SetVisible(bool visible)
	{
		if (isVisible == visible)
			return;

		if (visible)
		{
			Debug.Log("Showing Ability UI!");
			// The coroutine delays toggle.Show by buttonShowDelay, so the button appears after the
			// trail has animated.
			StartCoroutine(ShowAbilityAnimation());
			
			activeParticles.Play();
		}
		else
		{
			Debug.Log("Hiding Ability UI!");
			isVisible = false;
			toggle.Hide(false);

			activeParticles.Stop();
		}

		isVisible = visible;
	}

	/// <summary>
	/// Shows the UI ability icon, slowly animating an effect from the position of the hud racer up to the ui component .
	/// </summary>
	/// <returns>The ability animation.</returns>
	private IEnumerator ShowAbilityAnimation()
	{
		if (!trail.gameObject.activeInHierarchy)
		{
			trail.gameObject.SetActive(true);
		}

		// Converts the racer's world position to the race camera's viewport, then to a point in
		// the UI camera's world at the button's depth, so the trail starts over the racer on
		// screen.
		Vector3 startPos = RacerCamera.Instance.GetComponentInChildren<Camera>().WorldToViewportPoint(racer.transform.position);
		startPos = HUDController.Instance.uiCamera.ViewportToWorldPoint(new Vector3(startPos.x, startPos.y, targetTransform.position.z));
		trail.transform.position = startPos;

		Vector3 delta = targetTransform.position - startPos;
		// Overshoots by 1.5 times the distance. With the racer at (0,0) and the button at (2,2),
		// the trail ends at (3,3).
		Vector3 endPos = startPos + (delta*1.5f);
		
		yield return StartCoroutine(AnimateTrail(buttonShowDelay, startPos, endPos));
		
		toggle.Show(false);
	}

	private IEnumerator AnimateTrail(float duratoin, Vector3 startPosition, Vector3 endPosition)
	{
		float startTime = Time.time;
		float endTime = startTime + duratoin;

		displayParticles.Play();

		while (Time.time < endTime)
		{
			float elapsedTime = Time.time - startTime;
			// Clamped so the final frame cannot move the trail past endPosition when the frame
			// time overshoots endTime.
			float t = Mathf.Clamp01(elapsedTime / duratoin);
			
			trailColorTransition.SetTime(t);
			trail.transform.position = Vector3.Lerp(startPosition, endPosition, t);
			yield return null;
		}

		// The trail is hidden after the animation and turned back on at the start of the next one.
		trail.gameObject.SetActive(false);

	}

	void OnDestroy()
	{
		RaceController.OnRaceEnd -= OnRaceEnd;
	}

	void Update()
	{
		if (racer != null)
		{
			bool hasPowerup = racer.config.HasPowerup;
			SetVisible(hasPowerup);

			Ability powerup = racer.config.GetPowerupAbility();
			if(powerup != null && iconSprite != null && powerup.config != null)
			{
				if (iconSprite.spriteName != powerup.config.spriteName)
				{
					iconSprite.spriteName = powerup.config.spriteName;
				}

				// The count is hidden while one charge or fewer remains; the text is still set
				// every frame.
				chargesLabel.enabled = powerup.charges > 1;
				chargesLabel.text = powerup.charges.ToString();
			}

			// The button stays disabled while there is no powerup, even during the hide tween.
			button.isEnabled = hasPowerup;
		}
	}
	
	/// <summary>
	/// Called when the <see cref="RaceController"/> ends.
	/// </summary>
	/// <param name="raceController">The currently active RaceController.</param>
	private void OnRaceEnd(RaceController raceController)
	{
		toggle.Hide(false);
	}

	/// <summary>
	/// Called when the player presses the ability icon.
	/// </summary>
	public void PlayActivateAnimation()
	{
		activateParticles.Play();
		// DontRequireReceiver lets children that don't handle OnActivateControl ignore the message
		// without an error.
		gameObject.BroadcastMessage("OnActivateControl", null, SendMessageOptions.DontRequireReceiver);
	}
}
