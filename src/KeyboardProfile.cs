using InControl;
using UnityEngine;

/// <summary>
/// Keyboard device: arrows or WASD for the d-pad (which also steers), Space or Return for the
/// action, Backspace for the second action, Escape for back and P for start.
/// </summary>
public class KeyboardProfile : UnityInputDeviceProfile
{
	public KeyboardProfile()
	{
		Name = "Keyboard";
		Meta = "Arrow or WASD keys with Space, Return, Backspace, Escape and P";
		Sensitivity = 1f;
		LowerDeadZone = 0;
		UpperDeadZone = 1;

		ButtonMappings = new[]
		{
			new InputControlMapping
			{
				Handle = "Action 1",
				Target = InputControlType.Action1,
				Source = new KeyControlSource(KeyCode.Space, KeyCode.Return)
			},
			new InputControlMapping
			{
				Handle = "Action 2",
				Target = InputControlType.Action2,
				Source = new KeyControlSource(KeyCode.Backspace)
			},
			new InputControlMapping
			{
				Handle = "Back",
				Target = InputControlType.Back,
				Source = new KeyControlSource(KeyCode.Escape)
			},
			new InputControlMapping
			{
				Handle = "Start",
				Target = InputControlType.Start,
				Source = new KeyControlSource(KeyCode.P)
			},
			new InputControlMapping
			{
				Handle = "Left",
				Target = InputControlType.DPadLeft,
				Source = new KeyControlSource(KeyCode.LeftArrow, KeyCode.A)
			},
			new InputControlMapping
			{
				Handle = "Right",
				Target = InputControlType.DPadRight,
				Source = new KeyControlSource(KeyCode.RightArrow, KeyCode.D)
			},
			new InputControlMapping
			{
				Handle = "Up",
				Target = InputControlType.DPadUp,
				Source = new KeyControlSource(KeyCode.UpArrow, KeyCode.W)
			},
			new InputControlMapping
			{
				Handle = "Down",
				Target = InputControlType.DPadDown,
				Source = new KeyControlSource(KeyCode.DownArrow, KeyCode.S)
			}
		};

		// No axis is mapped: ControlManager steers with the d-pad when the stick is centred.
	}
}
