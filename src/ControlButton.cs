/*
 * Colours and highlights a button whose focus comes from its sibling ControlElement. The element
 * broadcasts OnControlSelect and OnControlPress, and these set the background to the press colour
 * or to the normal or disabled colour and toggle the highlight sprite. Controller attach and
 * detach events from ControlManager re-check the highlight; the static subscriptions made in Awake
 * are removed in OnDestroy. BeginPress, EndPress and Click let other code simulate the same input.
 */
using UnityEngine;

[RequireComponent(typeof(ControlElement))]
[ExecuteInEditMode]
public class ControlButton : MonoBehaviour {

	private ControlElement element;
	public UISprite highlight;
	public UISprite background;

	public Color pressColor;
	public Color hoverColor;
	public Color highlightColour;
	public Color normalColor;
	public Color disableColor;

	public bool alwaysShowHighlight;

	private bool _isEnabled = true;
	public bool isEnabled {
		get { return _isEnabled; }
		set { 
			// Setting the flag repaints at once; a disabled button never shows the press colour,
			// because OnPress falls back to currentColor.
			_isEnabled = value; 
			if(background != null) {
				background.color = currentColor;
			}
		}
	}

	private Color currentColor { 
		get {
			return isEnabled ? normalColor : disableColor;
		}
	}
	// Use this for initialization
	void Start () {
	
	}

	void Awake() {
		element = GetComponent<ControlElement>();
		ControlManager.OnControllerAttatched += ControlManager_OnControllerAttatched;
		ControlManager.OnControllerDetatched += ControlManager_OnControllerDetatched;
		ControlManager.OnActiveDeviceChanged += ControlManager_OnActiveDeviceChanged;
	}

	void OnDestroy() {
		ControlManager.OnControllerAttatched -= ControlManager_OnControllerAttatched;
		ControlManager.OnControllerDetatched -= ControlManager_OnControllerDetatched;
		ControlManager.OnActiveDeviceChanged -= ControlManager_OnActiveDeviceChanged;
	}

	public void Select() {
		element.Select();
	}

	void ControlManager_OnActiveDeviceChanged (ControlMode mode)
	{
	}

	void ControlManager_OnControllerDetatched ()
	{
		// After a detach, the highlight stays only on the selected button and only when
		// alwaysShowHighlight is set.
		EnableHighlight(element.isSelected && alwaysShowHighlight);
	}

	void ControlManager_OnControllerAttatched ()
	{
		EnableHighlight(element.isSelected);
	}

	// Update is called once per frame
	void Update () {
	}

	private void OnPress(bool isDown){
		if(background != null) {
			background.color = isDown && isEnabled ? pressColor : currentColor;
		}
	}

	void OnControlPress(bool isDown) {
		// The press colour appears only while this element is selected; a press on any other
		// element paints the normal colour.
		OnPress(element.isSelected && isDown);
	}

	void OnControlSelect(bool isSelected) {
		EnableHighlight(isSelected);
		if(!isSelected) {
			OnPress(false);
		} else {
			// On selection the button copies the action button's held state, so moving onto it
			// while action is held shows the press colour.
			OnPress(ControlManager.isActionPressed);
		}
	}

	private void EnableHighlight(bool setEnabled) {
		if(highlight != null) {
			// The highlight needs selection plus either a connected controller or
			// alwaysShowHighlight.
			highlight.gameObject.SetActive((ControlManager.controllerConnected || alwaysShowHighlight) && setEnabled);
		}
	}

	private void OnEnable() {
		// ExecuteInEditMode makes OnEnable run in the editor too, so the highlight is only updated
		// in play mode.
		if(Application.isPlaying) {
			EnableHighlight(element.isSelected);
		}
	}
	private void OnDisable() {
		// Resets the colour so that a button disabled mid-press is not left in the press colour.
		OnPress(false);
	}

	public bool isSelected {
		get {
			return element.isSelected;
		}
	}

	public void BeginPress() {
		OnControlPress(true);
	}

	public void EndPress() {
		OnControlPress(false);
	}
	public void Click() {
		Debug.Log ("Sending click");
		element.Activate();
	}
}
