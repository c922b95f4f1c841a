/*
 * Refresh writes the active vehicle's name and its brand's name into the two labels.
 */
using UnityEngine;

public class VehicleNameplatePanel : MonoBehaviour {

    public UILabel vehicleName;
    public UILabel vehicleBrand;
	void Start () {
	
	}

    void SetData(Vehicle vehicle)
    {
        vehicleName.text =  vehicle.vehicleName;
        vehicleBrand.text = vehicle.brand.brandName;
    }

    public void Refresh()
    {
        SetData(PlayState.current.activeVehicle);
    }
	
}
