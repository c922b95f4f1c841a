using InControl;

/// <summary>
/// Steering axis from the Kinect: the tilt of the player's hands, -1 (left) to 1 (right). Reads 0
/// while disabled.
/// </summary>
public class KinectTiltSource : InputControlSource
{
	public float GetValue( InputDevice inputDevice )
	{
		return enabled ? TaildriftKinectController.Steer : 0f;
	}

	public bool GetState( InputDevice inputDevice )
	{
		return enabled ? TaildriftKinectController.Steer != 0f : false;
	}

	public bool enabled = false;
}
