/*
 * SetData clears any models under vehicleSpawn and instantiates the vehicle's prefab there with a
 * reset local transform, in league map context. It then fills the name and brand labels.
 */
using UnityEngine;

public class VehiclePreview : MonoBehaviour {
	public Transform vehicleSpawn;
	public UILabel vehicleName;
	public UILabel vehicleBrand;
	public UILabel vehicleLevel;
	
	public void SetData(Vehicle vehicle) {
		for(int i = 0; i < vehicleSpawn.childCount; i++) {
			// Unity defers Destroy until the end of the frame, so childCount does not shrink
			// during this loop.
			Destroy(vehicleSpawn.GetChild(i).gameObject);
		}
		VehicleModelController modelController = Instantiate(vehicle.prefab) as VehicleModelController;
		modelController.transform.parent = vehicleSpawn;
		modelController.transform.localScale = Vector3.one;
		modelController.transform.localRotation = Quaternion.identity;
		modelController.transform.localPosition = Vector3.zero;
		modelController.SetLeagueMapContext();
		
		// Fill out the information panel
		vehicleName.text = vehicle.vehicleName;
		vehicleBrand.text = vehicle.brand.brandName;
	}
	
	// Use this for initialization
	void Start () {
	}
}
