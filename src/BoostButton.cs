/*
 * Shows one race boost in a shop menu. A mask covers the button when the current play state
 * already holds the boost, and the price label shows either an ad prompt or a formatted
 * soft-currency price. Refresh runs on menu open, before each purchase attempt, and from Update
 * while a video-earned boost is pending. A click either requests a rewarded video or charges the
 * shop and adds the boost to the play state.
 */
using UnityEngine;

public class BoostButton : MonoBehaviour {

	public UISprite icon;
	public UISprite background;
	public TweenToggle maskTween;
	public UILabel priceLabel;
	public UILabel titleLabel;
	public RaceBoost boost;

	public Color disableColour;
	public Color enableColour;

	// Use this for initialization
	void Awake () {
		titleLabel.text = boost.title;
	}

	void OnMenuOpen() {
		Debug.Log("On Menu Open " + name);
		Refresh();
	}

	private bool earnWithVideo { get { return boost.earnWithVideo; } }

	private void Refresh() {
		if(PlayState.current.hasBoost(boost)) {
			maskTween.Show(true);
		} else {
			maskTween.Hide(true);	
		}

		if(earnWithVideo) {
			priceLabel.text = "Watch Ad";
		} else {
			priceLabel.text = ServiceManager.Settings.formatSoftCurrency(boost.price.value);
		}

		// The background is dimmed only for video boosts when no video can be shown; boosts bought
		// with currency always look enabled.
		if(earnWithVideo) {
			if(AdController.Instance.canShowVideo) {
				background.color = enableColour;
			} else {
				background.color = disableColour;
			}
		} else {
			background.color = enableColour;
		}
	}

	public void OnClick_Purchase() {
		// An active mask object marks a boost that is already owned, so further clicks do nothing.
		if(maskTween.gameObject.activeSelf) {
			return;
		}

		// Once a video-earned boost has been granted in this play state, no other video boost can
		// be requested.
		if(boost.earnWithVideo && PlayState.current.hasVideoBoost) {
			return;
		}

		Debug.Log("OnClick_Purchase " + name);
		Refresh();

		if(earnWithVideo) {
			if(!AdController.Instance.canShowVideo) {
				Dialogs.VideoAdsUnavailable();
				return;
			}
			AdController.Instance.ShowVideoForBoost(null);
		} else {
			// The boost is added only when ShopService.Purchase returns true; a failed purchase
			// leaves the mask and the play state unchanged.
			if(ShopService.Purchase(boost)) {
				maskTween.Show(false);
				PlayState.current.AddBoost(boost);
			}
		}
	}

	void Update() {
		// Polls every frame so the mask can appear after a video reward sets hasVideoBoost;
		// Refresh shows it once the play state reports this boost.
		if(!maskTween.isShown && boost.earnWithVideo && PlayState.current.hasVideoBoost) {
			Refresh();
		}
	}
}
