/*
 * Holds one carousel position. Attach parents a vehicle model under the slot transform with
 * identity rotation, unit scale and zero offset, and records its controller.
 */
using UnityEngine;

public class PlaneCarrosselSlot : MonoBehaviour {
	public Transform slot;
	public VehicleModelController controller;
	public TweenToggle showTween;
	
	public void Attach(VehicleModelController vehicle) {
		vehicle.transform.parent = slot.transform;
		vehicle.transform.localRotation = Quaternion.identity;
		vehicle.transform.localScale = Vector3.one;
		vehicle.transform.localPosition = Vector3.zero;
		
		controller = vehicle;
	}
	// Use this for initialization
	void Start () {
	}
}
