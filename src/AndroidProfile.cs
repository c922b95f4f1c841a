using InControl;
using UnityEngine;

/// <summary>
/// Android hardware keys: the back key, which Unity reports as Escape, is the back button.
/// </summary>
public class AndroidProfile : UnityInputDeviceProfile
{
	public AndroidProfile()
	{
		Name = "Android";
		Meta = "The Android back key";
		Sensitivity = 1f;
		LowerDeadZone = 0;
		UpperDeadZone = 1;

		ButtonMappings = new[]
		{
			new InputControlMapping
			{
				Handle = "Back",
				Target = InputControlType.Back,
				Source = new KeyControlSource(KeyCode.Escape)
			}
		};
	}
}
