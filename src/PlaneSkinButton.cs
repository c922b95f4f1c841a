/*
 * Button for one vehicle skin. Selecting it previews the skin on the current vehicle. Pressing it
 * again equips an unlocked skin or starts a purchase through the parent PlaneSkinMenu. Refresh
 * shows Owned or the price, and reveals the buy or equip marker only while the button is selected.
 */
using UnityEngine;

[RequireComponent(typeof(ControlButton))]
public class PlaneSkinButton : MonoBehaviour {
	public ControlLabel price;
	public Vehicle.Skin activeSkin { get; private set; }
	
	private PlaneSelectController controller;
	private PlaneSkinMenu skinMenu;
	public UISprite icon;
	
	public Transform buy;
	public Transform equip;
	
	private ControlButton controlButton;
	
	void Awake() {
		controller = NGUITools.FindInParents<PlaneSelectController>(this.gameObject);
		skinMenu = NGUITools.FindInParents<PlaneSkinMenu>(this.gameObject);
		controlButton = GetComponent<ControlButton>();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable() {
		Refresh();
	}
	
	void OnClick() {
		// A first click only selects the button; equipping or buying needs a click on a button
		// that is already selected.
		if(!controlButton.isSelected) {
			controlButton.Select();
			return;
		}
		
		bool isUnlocked = ProfileManager.isSkinUnlocked(PlayState.current.activeVehicle, activeSkin);
		
		// Preview the skin if its unlocked
		if(isUnlocked) {
			skinMenu.Equip(this);
		} else { // Prompt them to purchase!
			skinMenu.Purchase(this);
		}
	}
	
	void OnControlSelect(bool isSelected) {
		if(isSelected) {
			controller.SetPreviewSkin(activeSkin);
		}
		Refresh();
	}
	
	public void Refresh() {
		// Nothing is drawn until SetSkin supplies a skin.
		if(activeSkin == null)
			return;
		
		icon.color = activeSkin.colour;
		
		// Show buy button if not purchased!
		bool isUnlocked = ProfileManager.isSkinUnlocked(PlayState.current.activeVehicle, activeSkin);
		if(isUnlocked) {
			price.text = LanguageKeys.Owned;
		} else {
			price.text = ServiceManager.Settings.formatSoftCurrency(activeSkin.price.value);
		}
		buy.gameObject.SetActive(isSelected && !isUnlocked);
		equip.gameObject.SetActive(isSelected && isUnlocked);
	}
	
	public void SetSkin(Vehicle.Skin skin) {
		activeSkin = skin;
		Refresh();
	}
	
	public bool isSelected {
		get {
			return controlButton.isSelected;
		}
	}
	
	public void Select() {
		controlButton.Select();
	}
}
