/*
 * Returns TiltController's value negated, reports pressed when that value is nonzero, and reads as
 * 0 and released while disabled.
 */
using InControl;

public class TiltSource : InputControlSource
{
    public float GetValue( InputDevice inputDevice )
	{
		return enabled ? -TiltController.value : 0f;
	}
	
	public bool GetState( InputDevice inputDevice )
	{
		return enabled ? TiltController.value != 0f : false;
	}
	
	public bool enabled = false;
}
