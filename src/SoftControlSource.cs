/*
 * Input source set by code. Press and Release drive the button state, and SetValue stores an
 * analog value clamped to 0..1. Both read as off while the source is disabled.
 */
using UnityEngine;
using InControl;

public class SoftControlSource : InputControlSource {
	bool _pressed;
	float _value;

	bool _enabled;

	public bool enabled {
		get {
			return _enabled;
		}
		set {
			_enabled = value;
			// Disabling clears both values, so enabling again never resumes an old press.
			if( !_enabled ) {
				_pressed = false;
				_value = 0f;
			}
		}
	}

	public void Press() {
		// Only Press checks the flag; Release and SetValue still work while disabled.
		if( !_enabled ) return;
		_pressed = true;
	}

	public void Release() {
		_pressed = false;
	}

	public void SetValue( float value ) {
		_value = Mathf.Clamp( value, 0f, 1f );
	}

	public void ClearValue() {
		_value = 0f;
	}

	public float GetValue( InputDevice inputDevice ) {
		if( !_enabled ) {
			return 0f;
		}
		
		return _value;
	}

	public bool GetState( InputDevice inputDevice )  {
		if( !_enabled ) {
			return false;
		}
		
		return _pressed;
	}
}
