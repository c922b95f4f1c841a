/*
 * Writes a vehicle's price as soft currency into a label; Refresh does nothing.
 */
using UnityEngine;

public class VehicleBuyButton : MonoBehaviour {

    public UILabel price;

    void SetData(Vehicle vehicle)
    {
        price.text = ServiceManager.Settings.formatSoftCurrency(vehicle.price.value);
    }

	void Start () {
	
	}
	
	public void Refresh () {
	
	}
}
