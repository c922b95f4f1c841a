using System.Collections;
using UnityEngine;

/// <summary>
/// Controls for diabling/enabling the UI for collected coins.
/// </summary>
public class CoinCountHUD : BaseHUD
{
	/// <summary>
	/// The total number of collected coins this race.
	/// </summary>
	public int coinsCollected;

	/// <summary>
	/// The time in seconds for that the hud should stay visible after collecting a new coin.
	/// </summary>
	public float labelDisplayTime = 4.0f;

	#region Vars
	/// <summary>
	/// The <see cref="UILabel"/> representing the amount of collected coins.
	/// </summary>
	public UILabel label;
	/// <summary>
	/// Content <see cref="TweenToggle"/> controls for hiding/showing the UI.
	/// </summary>
	private TweenToggle toggle;
	/// <summary>
	/// Whether or not the hiding is in the hide processes.
	/// </summary>
	private bool hideInProgress;

	/// <summary>
	/// Nothing here sets this to true, so every hide that starts also completes.
	/// </summary>
	private bool cancelHide;

	/// <summary>
	/// The player's <see cref="Racer"/>.
	/// </summary>
	private Racer player;
	#endregion

	/// <summary>
	/// Requires RaceController.Instance.Player to exist when this is enabled; OnDisable reads it
	/// again to unsubscribe.
	/// </summary>
	void OnEnable()
	{
		toggle = GetComponent<TweenToggle>();
		if (toggle == null)
		{
			Debug.LogError("Null Toggle");
		}

		// Each time the show tween finishes, the HUD starts counting down to hide again.
		toggle.OnShowComplete += OnShowComplete;

		player = RaceController.Instance.Player;
		player.OnCollect += OnCollect;
	}

	void OnDisable()
	{
		var player = RaceController.Instance.Player;
		player.OnCollect -= OnCollect;
		toggle.OnShowComplete -= OnShowComplete;
		// Deactivating stops a waiting hide timer, so the next show starts a new one.
		hideInProgress = false;
	}

	public override void Show()
	{
		toggle = GetComponent<TweenToggle>();
		if (toggle == null)
		{
			Debug.LogError("Null Toggle");
		}

		toggle.Show(false);
	}

	public override void Hide()
	{
		toggle = GetComponent<TweenToggle>();
		if (toggle == null)
		{
			Debug.LogError("Null Toggle");
		}

		toggle.Hide(false);
	}
	/// <summary>
	/// When the hud has appeared, start the hide countdown for it.
	/// </summary>
	/// <param name="sender">The <see cref="TweenToggle"/> that played the animatioN.</param>
	private void OnShowComplete(TweenToggle sender)
	{
		// If a hide is already waiting, this call exits, so a coin collected during the wait does
		// not make the HUD stay visible longer.
		StartCoroutine(HideUI());
	}

	/// <summary>
	/// Waits for the <see cref="labelDisplayTime"/> and than hides the UI.
	/// </summary>
	/// <returns>The UI coroutine.</returns>
	IEnumerator HideUI()
	{
		if (hideInProgress)
			yield break;
		hideInProgress = true;

		yield return new WaitForSeconds(labelDisplayTime);

		if (!cancelHide)
		{
			toggle.Hide(false);
			// hideInProgress is cleared only after the hide, so only one timer runs at a time.
			hideInProgress = false;
		}
	}
	/// <summary>
	/// Called when the <see cref="Racer"/> grabs a passed <see cref="Collectable"/>.
	/// </summary>
	/// <param name="collectable">Collectable.</param>
	private void OnCollect(Collectable collectable)
	{
		if (collectable is Coin)
		{
			coinsCollected++;
			label.text = coinsCollected.ToString();
			// Collectables that are not coins are ignored and do not change the count.
			toggle.Show(false);
		}
	}
}
