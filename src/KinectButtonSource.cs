using InControl;

/// <summary>
/// Action button from the Kinect: down while the player pushes both hands forward. Reads up while
/// disabled.
/// </summary>
public class KinectButtonSource : InputControlSource
{
	public float GetValue( InputDevice inputDevice )
	{
		return GetState(inputDevice) ? 1f : 0f;
	}

	public bool GetState( InputDevice inputDevice )
	{
		return enabled ? TaildriftKinectController.IsPressed : false;
	}

	public bool enabled = false;
}
