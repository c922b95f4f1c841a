/*
 * Groups ControlElements under one transform and routes controller input to the group at the top
 * of a static focus stack. Awake collects child elements and stops descending at nested groups.
 * Focus pushes the group, tells the previous top it lost focus and selects the current element;
 * Discard removes the group and hands focus back. Each frame the focused group turns
 * ControlManager's one-frame presses into OnPress* messages to itself and its active children. It
 * then moves the selection along neighbour links, activates the current element, or closes a menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ControlGroup : MonoBehaviour {

	public bool EnableAnalogDirections;

	public List<ControlElement> childElements = new List<ControlElement>();

	public ControlElement currentElement;

	public bool returnToDefaultOnFocus;

	public bool goBackOnPressBack;
	public bool goBackOnPressAction_2;
	public UIMenuRoot.UIMenuRootType backMenuTarget;

	/// <summary>
	/// Shared by every group; the last entry is the focused one. Focus checks Contains, so a group
	/// appears at most once.
	/// </summary>
	private static List<ControlGroup> focusStack = new List<ControlGroup>();

	public static ControlGroup focused {
		get {
			if(focusStack.Count == 0) {
				return null;
			}
			return focusStack[focusStack.Count -1];
		}
	}
	public bool isFocused {
		get {
			return focused == this;
		}
	}

	public void FocusLost() {
		Refresh();
	}
	
	public void FocusReturned() {
		// The stored element is selected again so that it and any element selected in the meantime
		// repaint.
		if(currentElement != null) {
			currentElement.Select();
		}
		Refresh();
	}
	
	public void Focus() {
		SetDefaultIfRequired();
		if(!focusStack.Contains(this)) {
			if(focused != null) {
				focused.FocusLost();
			} 
			focusStack.Add(this);

			if(currentElement != null) {
				currentElement.Select();
			}
		} else if (focused == this) {
			Debug.LogWarning(name + " is already in the focus stack");
		}

		Refresh();
	}

	private void SetDefaultIfRequired(bool always=false){
		// Picks the first child flagged defaultSelection, in scan order. With
		// returnToDefaultOnFocus set, every Focus resets the selection. If no child is flagged,
		// currentElement keeps its value, which can be null, and a warning is logged.
		if(currentElement == null || returnToDefaultOnFocus || always) {
			foreach(var child in childElements) {
				if(child.defaultSelection) {
					currentElement = child;
					return;
				}
			}
			Debug.LogWarning("Could not find default control element for group " + name);
		}
	}

	public void Discard() {
		if(focusStack.Contains(this)){
			focusStack.Remove(this);
			// The group now on top gets FocusReturned whether or not the discarded group was the
			// top.
			if(focused != null) {
				focused.FocusReturned();
			}
		}
	}
	// Use this for initialization
	void Awake () {
		// The list is rebuilt from the hierarchy, so serialized entries are replaced by the scan.
		childElements = new List<ControlElement>();
		ScanForElements(transform);
	}

	public virtual void Start () {
		SetDefaultIfRequired();
	}

	void OnDestroy() {
		// Unlike Discard, removal here does not call FocusReturned on the next group.
		focusStack.Remove(this);
	}

	private void Refresh() {
		foreach(var element in childElements) {
			element.Refresh();
		}
	}

	void ScanForElements(Transform current) {
		for(var i = 0; i < current.childCount; i++) {
			var child = current.GetChild(i);
			var element = child.GetComponent<ControlElement>();
			var childGroup = child.GetComponent<ControlGroup>();

			// A child carrying its own ControlGroup is still added if it has an element, but its
			// descendants are left to that group.
			if(child.GetComponent<ControlElement>() != null) {
				childElements.Add (element);
			}

			if(childGroup == null) {
				ScanForElements(child);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Only the topmost group reacts, and only while input is not blocked.
		if(ControlManager.AllowInput && focused == this) {
			if(ControlManager.ActionPressed) {
				OnAction();
			}

			if(ControlManager.Action2Pressed) {
				OnAction2();
			}

			if(ControlManager.BackPressed) {
				OnBack();
			}

			if(ControlManager.StartPressed) {
				OnStart();
			}

			if(ControlManager.LeftPressed) {
				OnLeft();
			}

			if(ControlManager.RightPressed) {
				OnRight();
			}

			if(ControlManager.UpPressed) {
				OnUp();
			}

			if(ControlManager.DownPressed) {
				OnDown ();
			}

			// An analog edge is skipped when the matching D-pad press fired in the same frame, so
			// one frame moves at most one step per direction.
			if(EnableAnalogDirections) {
				if(ControlManager.AnalogLeftPressed && !ControlManager.LeftPressed) {
					OnLeft();
				}
				if(ControlManager.AnalogRightPressed && !ControlManager.RightPressed) {
					OnRight();
				}
				if(ControlManager.AnalogUpPressed && !ControlManager.UpPressed) {
					OnUp();
				}
				if(ControlManager.AnalogDownPressed && !ControlManager.DownPressed) {
					OnDown();
				}
			}
		}
	}

	private void OnAction() {
		SendInputMessage("OnPressAction");
		// Requiring activeInHierarchy keeps the action button from activating a hidden element.
		if(currentElement != null && currentElement.activateOnAction && currentElement.gameObject.activeInHierarchy) {
			currentElement.Activate();
		}
	}

	private void OnAction2() {
		SendInputMessage("OnPressAction2");
		if(goBackOnPressAction_2) {
			SendBack();
		}
	}

	private void OnBack() {
		SendInputMessage("OnPressBack");
		if(goBackOnPressBack) {
			SendBack();
		}
	}

	private void OnStart() {
		SendInputMessage("OnPressStart");
		if(currentElement != null && currentElement.activateOnStart) {
			currentElement.Activate();
		}
	}

	private void OnLeft() {
		SendInputMessage("OnPressLeft");
		if(currentElement != null && currentElement.neighbours.left != null) {
			currentElement.neighbours.left.Select();
		}
	}

	private void OnRight() {
		SendInputMessage("OnPressRight");
		if(currentElement != null && currentElement.neighbours.right != null) {
			currentElement.neighbours.right.Select();
		}
	}

	private void OnUp() {
		SendInputMessage("OnPressUp");
		if(currentElement != null && currentElement.neighbours.up != null) {
			currentElement.neighbours.up.Select();
		}
	}

	private void OnDown() {
		SendInputMessage("OnPressDown");
		if(currentElement != null && currentElement.neighbours.down != null) {
			currentElement.neighbours.down.Select();
		}
	}

	private void SendInputMessage(string method) {
		// The group receives the message only while active. Each child is checked on its own and
		// gets SendMessage on its own GameObject only, not on its descendants.
		if(gameObject.activeInHierarchy) {
			gameObject.SendMessage(method, null ,SendMessageOptions.DontRequireReceiver);
		}
		foreach(var child in childElements) {
			if(child.gameObject.activeInHierarchy) {
				child.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private void SendBack() {
		// Any other backMenuTarget value makes the back input do nothing beyond the OnPress*
		// messages already sent.
		switch(backMenuTarget) {
			case UIMenuRoot.UIMenuRootType.Global:
				UIMenuRoot.Global.CloseActive(false);
				break;
			case UIMenuRoot.UIMenuRootType.Title:
				TitleUI.Back();
				break;
		}
	}

	public void SetDefaultControl() {
		// Forces the reset to the default element even when a selection already exists.
		SetDefaultIfRequired(true);
	}
}
