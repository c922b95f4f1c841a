/*
 * Each time it is enabled, sets the lock icon and the button's enabled state from the profile's
 * unlock state; a click passes the class to TitleUI.PlaneSelect.
 */
using UnityEngine;

public class VehicleClassButton : MonoBehaviour {
	public UISprite lockIcon;
	public UILabel classTitle;
	public UIButton button;
	public VehicleClass vehicleClass;

	void OnEnable() {
		var unlocked = ProfileManager.isVehicleClassUnlocked(vehicleClass);
		lockIcon.gameObject.SetActive(!unlocked);
		button.isEnabled = unlocked;
		classTitle.text = vehicleClass.title;
	}

	public void OnClick() {
		TitleUI.PlaneSelect(vehicleClass, false);
	}
}
