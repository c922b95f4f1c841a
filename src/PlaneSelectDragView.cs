/*
 * Forwards drag deltas received on this object to the controller's input-gated view drag.
 */
using UnityEngine;

public class PlaneSelectDragView : MonoBehaviour {
	public PlaneSelectController uiController;
	// Use this for initialization
	void Start () {
	
	}
	
	void Update() {
	}
	
	void OnDrag(Vector2 delta) {
		uiController.ApplyViewDrag(delta);
	}
}
