/*
 * InControl device profile that pairs tilt input with a soft action button. Action1 is mapped from
 * both a SoftControlSource and a KinectButtonSource, and the horizontal stick from both TiltSource
 * and KinectTiltSource. The vertical stick is bound to a null source. Enable switches all four
 * sources and TiltController together.
 */
using InControl;

public class TiltProfile : UnityInputDeviceProfile
{
	public SoftControlSource action;
	public TiltSource tilt;

	public KinectTiltSource kinect;
	public KinectButtonSource kinectButton;

	public TiltProfile()
	{
		action      = new SoftControlSource();
		tilt        = new TiltSource();

		kinect = new KinectTiltSource();
		kinectButton = new KinectButtonSource();

		Name = "Tilt";
		Meta = "A tilt and soft button combination";
		Sensitivity = 1;
		LowerDeadZone = 0;
		UpperDeadZone = 1;
		
		// Both button mappings target Action1, so that control has two sources.
		ButtonMappings = new[]
		{
			new InputControlMapping
			{
				Handle = "Action 1",
				Target = InputControlType.Action1,
				Source = action
			},
			new InputControlMapping
			{
				Handle = "Kinect Action",
				Target = InputControlType.Action1,
				Source = kinectButton
			}
		};
		
		// Move X and Kinect Move X both target LeftStickX, giving the horizontal stick two
		// sources.
		AnalogMappings = new[]
		{
			new InputControlMapping
			{
				Handle = "Move X",
				Target = InputControlType.LeftStickX,
				Source = tilt,
			},
			new InputControlMapping
			{
				Handle = "Kinect Move X",
				Target = InputControlType.LeftStickX,
				Source = kinect,
			},
			new InputControlMapping
			{
				Handle = "Move Y",
				Target = InputControlType.LeftStickY,
				Source = new NullControlSource()
			}
		};
	}

	public void Enable(bool value)
	{
		action.enabled      = value;
		tilt.enabled        = value;

		kinect.enabled      = value;
		kinectButton.enabled = value;

		// TiltController.enabled is set together with the sources, and TiltSource reads its value
		// from TiltController.
		TiltController.enabled      = value;
	}
}
