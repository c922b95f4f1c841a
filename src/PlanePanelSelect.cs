/*
 * Shows the active vehicle's stats alongside either a select button or a buy button with its
 * price, depending on whether the profile has the vehicle unlocked. Carousel navigation comes from
 * the on-screen buttons and from left and right presses. A successful purchase goes straight on to
 * selection.
 */
using UnityEngine;

[RequireComponent(typeof(ControlGroup))]
public class PlanePanelSelect : MonoBehaviour {
	[HideInInspector]
	public ControlGroup controlGroup;
	
	public PlaneStatPanel statPanel;
	public ControlButton selectButton;
	
	public ControlButton buyButton;
	public ControlLabel buyPrice;
	
	private PlaneSelectController planeSelectController;
	
	public PlaneCarrossel carrossel;
	
	void Awake() {
		planeSelectController = NGUITools.FindInParents<PlaneSelectController>(this.gameObject);
		planeSelectController = NGUITools.FindInParents<PlaneSelectController>(this.gameObject);
	}
	
	// Use this for initialization
	void Start () {
	}

	void OnEnable() {
		// Refresh reads PlayState's active vehicle, so it is skipped until one is set.
		if(PlayState.current.activeVehicle != null)
			Refresh();
	}
	
	public void Refresh() {
		statPanel.Refresh();
		
		// Show the buy panel instead
		bool isUnlocked = ProfileManager.isVehicleUnlocked(PlayState.current.activeVehicle);
		selectButton.gameObject.SetActive(isUnlocked);
		buyButton.gameObject.SetActive(!isUnlocked);
		
		if(isUnlocked) {
			selectButton.Select();
		} else {
			buyButton.Select();
			buyPrice.text = ServiceManager.Settings.formatSoftCurrency(PlayState.current.activeVehicle.price.value);
		}
	}
	
	public void OnPress_Select() {
		planeSelectController.Select();
	}
	
	public void OnPress_Buy() {
		if(ShopService.Purchase(carrossel.currentVehicle)) {
			OnPress_Select();
		}
	}
	
	public void OnPress_Next() {
		if(!ControlManager.AllowInput)
			return;
		// The carousel itself also ignores these calls while a transition is running.
		carrossel.Next();
	}
	
	public void OnPress_Prev() {
		if(!ControlManager.AllowInput)
			return;
		carrossel.Prev();
	}
	
	void OnPressAction2() {
		TitleUI.Back();
	}
	
	void OnPressLeft() {
		carrossel.Prev();
	}
	
	void OnPressRight() {
		carrossel.Next();
	}
}
