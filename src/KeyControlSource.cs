using UnityEngine;
using InControl;

/// <summary>
/// Button source that is down while any of its keys is held.
/// </summary>
public class KeyControlSource : InputControlSource
{
	KeyCode[] keys;

	public KeyControlSource(params KeyCode[] keys)
	{
		this.keys = keys;
	}

	public float GetValue( InputDevice inputDevice )
	{
		return GetState(inputDevice) ? 1f : 0f;
	}

	public bool GetState( InputDevice inputDevice )
	{
		foreach (KeyCode key in keys)
		{
			if (Input.GetKey(key))
			{
				return true;
			}
		}
		return false;
	}
}
