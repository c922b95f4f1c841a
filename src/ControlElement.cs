/*
 * Marks one node of a controller-navigable menu. It is linked to up, down, left and right
 * neighbours and owned by the nearest ControlGroup found among its parents in Awake. The selection
 * is stored on that group as currentElement; Select swaps it and broadcasts OnControlSelect
 * through the hierarchies of the new and previous elements. While enabled, the element relays
 * changes in the action button as OnControlPress, but only when its group has focus and it is the
 * selected element.
 */
using UnityEngine;

public class ControlElement : MonoBehaviour {

	private ControlGroup controlGroup;

	[System.Serializable]
	public class Neighbours {
		public ControlElement up;
		public ControlElement down;
		public ControlElement left;
		public ControlElement right;
	}

	public Neighbours neighbours;
	public bool defaultSelection;
	public bool clickOnActivate;
	public bool activateOnStart;
	public bool activateOnAction = true;

	public bool isSelected {
		get {
			return controlGroup != null && controlGroup.currentElement == this;
		}
	}
	public void Activate() {
		if(clickOnActivate) {
			// Activate does nothing unless clickOnActivate is set; otherwise it broadcasts OnClick
			// down this object's hierarchy.
			gameObject.BroadcastMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}
	public void Select() {
		 var currentSelected = controlGroup.currentElement;
		controlGroup.currentElement = this;

		Refresh();

		// The previously selected element is refreshed too, so it receives OnControlSelect(false)
		// and clears its highlight.
		if(currentSelected != null && currentSelected != this){
			currentSelected.Refresh();
		}
	}

	public void Refresh() {
		if(controlGroup != null && controlGroup.currentElement == this) {
			gameObject.BroadcastMessage("OnControlSelect", true, SendMessageOptions.DontRequireReceiver);
		} else {
			gameObject.BroadcastMessage("OnControlSelect", false, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDestroy () {
	}

	void Start () {
	
	}

	void Awake() {
		controlGroup = NGUITools.FindInParents<ControlGroup>(transform);
	}

	private void OnEnable() {
		ControlManager.OnActionPress += ControlManager_OnActionPress;
	}

	private void OnDisable() {
		ControlManager.OnActionPress -= ControlManager_OnActionPress;
	}

	void ControlManager_OnActionPress (bool isPressed)
	{
		if(controlGroup.isFocused && isSelected) {
			gameObject.BroadcastMessage ("OnControlPress", isPressed, SendMessageOptions.DontRequireReceiver);
		}
	}
}
