/*
 * Lays out the vehicles of the active vehicle class around a pivot as a carousel, one slot per
 * vehicle at equal angles, and turns a shared panel slot between them. LoadData rebuilds the slots
 * and snaps to the profile's last vehicle for the active league, or to the class default. Next and
 * Prev pick the neighbouring slot with wraparound, set PlayState's active vehicle at once and
 * raise onChange. Update eases the panel's rotation and commits the new index only when the
 * transition ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaneCarrossel : MonoBehaviour {
	public PlaneCarrosselSlot slotPrefab;
	public PlaneCarrosselSlot panelSlot;
	public Transform carrosselPivot;
	public Transform cameraPivot;
	public Transform cameraArm;
	
	public float speed = 0.5f;
	
	public AnimationCurve transitionCurve;
	[HideInInspector]
	float? transitionStartTime = null;
	
	List<PlaneCarrosselSlot> slots;
	
	int index;
	int targetIndex;
	float startRotation;
	float targetRotation;
	
	public VehicleHangerController current {
		get {
			return slots[index].controller.GetComponent<VehicleHangerController>();
		}
	}
	public Vehicle currentVehicle {
		get {
			return slots[index].controller.vehicle;
		}
	}
	
	public bool isTransitioning {
		get {
			return transitionStartTime != null;
		}
	}
	
	public event System.Action onChange;
	
	void Awake() {
		slots = new List<PlaneCarrosselSlot>();
	}
	
	// Use this for initialization
	void Start () {
		LoadData();
	}
	
	public void ShowCurrentVehicle(bool show) {
		if(show) {
			slots[index].showTween.Show();
		} else {
			slots[index].showTween.Hide();
		}
	}
	
	/// <summary>
	/// Logs an error and falls back to slot 0 when the vehicle has no slot.
	/// </summary>
	int FindIndex(Vehicle vehicle) {
		for(int i = 0; i < slots.Count; i++) {
			if(slots[i].controller.vehicle == vehicle) {
				return i;
			}
		}
		Debug.LogError("Could not find vehicle " + vehicle.name + " in the carrossel");
		return 0;
	}
	
	public void Next() {
		if(isTransitioning) {
			return;
		}
		targetIndex = index - 1;
		if(targetIndex < 0)
			targetIndex = slots.Count - 1;
		UpdateIndex(targetIndex);
		
		// Stepping back from slot 0 wraps to the last slot. Starting from 360 instead of 0 makes
		// the panel turn the short way: with four slots, from 360 to 270 rather than from 0 to
		// 270.
		if(startRotation == 0)
			startRotation = 360;
	}
	
	public void Prev() {
		if(isTransitioning) {
			return;
		}
		
		targetIndex = index + 1;
		if(targetIndex >= slots.Count)
			targetIndex = 0;
		UpdateIndex(targetIndex);
		
		// Mirrors Next. Wrapping from the last slot to slot 0 ends at 360, so with four slots the
		// panel turns from 270 to 360.
		if(targetRotation == 0)
			targetRotation = 360;
	}
	
	/// <summary>
	/// index stays on the old slot until Update finishes the transition. Meanwhile, current and
	/// currentVehicle still report the outgoing vehicle.
	/// </summary>
	void UpdateIndex(int newIndex) {
		transitionStartTime = Time.realtimeSinceStartup;
		startRotation = GetRotation(index);
		targetRotation = GetRotation(targetIndex);

		slots[index].showTween.Hide();
		slots[targetIndex].showTween.Show();
		
		PlayState.current.SetActiveVehicle(slots[targetIndex].controller.vehicle);
		if(onChange != null)
			onChange();
	}
	
	
	public void LoadData() {
		
		// Destroy any old slots
		foreach(PlaneCarrosselSlot slot in slots) {
			Destroy(slot.gameObject);
		}
		slots = new List<PlaneCarrosselSlot>();
		
		foreach(Vehicle vehicle in PlayState.current.activeVehicleClass.vehicles) {
			
			VehicleModelController modelController = Instantiate(vehicle.prefab) as VehicleModelController;
			modelController.SetHangerContext();
			
			PlaneCarrosselSlot slot = Instantiate(slotPrefab) as PlaneCarrosselSlot;
			slot.transform.parent = carrosselPivot;
			slot.transform.localRotation = Quaternion.identity;
			slot.transform.localScale = Vector3.one;
			slot.transform.localPosition = Vector3.zero;
			
			slot.Attach(modelController);
			slots.Add(slot);
		}
		
		Vehicle lastVehicle = null;
		if(PlayState.current.activeLeague != null)
			lastVehicle = ProfileManager.GetCurrentVehicle(PlayState.current.activeLeague);
		Vehicle defaultVehicle = lastVehicle ?? PlayState.current.activeVehicleClass.defaultVehicle;
		SnapToVehicle(defaultVehicle, false);
		
		for(int i = 0; i < slots.Count; i++) {
			slots[i].transform.localEulerAngles = new Vector3(0, GetRotation(i), 0);
		}
	}
	float GetRotation(int i) {
		// Slots are spaced equally: with four slots, the angles are 0, 90, 180 and 270.
		return i * (360f / slots.Count);
	}
	
	void SnapToVehicle(Vehicle currVehicle, bool show = true) {
		PlayState.current.SetActiveVehicle(currVehicle);
		
		index = FindIndex(currVehicle);
		panelSlot.transform.localEulerAngles = new Vector3(0, GetRotation(index), 0);
		
		if(show)
			slots[index].showTween.Show();
		
	}
	
	void Update () {
		if(isTransitioning) {
			// Real time keeps the animation independent of timeScale. With speed 0.5, 0.25 s into
			// the transition gives the curve an input of 0.5.
			float elapsedTime = (Time.realtimeSinceStartup - transitionStartTime.Value) / speed;
			elapsedTime = Mathf.Clamp01(elapsedTime);
			elapsedTime = transitionCurve.Evaluate(elapsedTime);
			float rotation = Mathf.Lerp(startRotation, targetRotation, elapsedTime);
			if(elapsedTime >= 1) {
				transitionStartTime = null;
				index = targetIndex;
				slots[index].showTween.Show();
			}
			panelSlot.transform.localEulerAngles = new Vector3(0, rotation, 0);
			
		}
	}
}
