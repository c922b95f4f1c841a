/*
 * Swaps between a tweened race button and a tweened buy button. SetToRace clears the price and
 * purchase callback, and SetPrice stores both. Each then refreshes which button is shown.
 */
using UnityEngine;

public class PlaneSelectActionButton : MonoBehaviour {
	public TweenToggle buyButton;
	public TweenToggle raceButton;
	
	public UILabel price;
	
	System.Action purchaseCallback;
	PricingTier currentPrice;
	
	PlaneSelectController controller;
	
	void Awake() {
		controller = NGUITools.FindInParents<PlaneSelectController>(this.gameObject);
	}
	
	public void Activate() {
		this.gameObject.BroadcastMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
	
	public void SetToRace() {
		purchaseCallback = null;
		currentPrice = null;
		Refresh();
	}
	
	public void SetPrice(PricingTier price, System.Action callback) {
		purchaseCallback = callback;
		currentPrice = price;
		Refresh();
	}
	
	public void Purchase() {
		// Presses during either button's tween are ignored, and nothing happens when no callback
		// is set.
		if(buyButton.isTweening || raceButton.isTweening)
			return;
		
		if(purchaseCallback != null) {
			purchaseCallback();
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Refresh() {
		if(currentPrice == null) {
			// When the shown button must change, the visible one hides and then shows the other.
			// If neither is shown, the wanted button is shown directly.
			if(!raceButton.isShown) {
				if(buyButton.isShown) {
					buyButton.HideThenShow(raceButton);
				} else {
					raceButton.Show();
				}
			}
		} else {
			price.text = ServiceManager.Instance.settings.formatSoftCurrency(currentPrice.value);
			if(!buyButton.isShown) {
				if(raceButton.isShown) {
					raceButton.HideThenShow(buyButton);
				} else {
					buyButton.Show();
				}
			}
		}
	}
}
