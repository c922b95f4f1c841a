/*
 * InControl device profile driven by code instead of hardware. Three SoftControlSource objects act
 * as the left, right and action buttons, and a nested AxisSource turns left and right into the
 * horizontal stick value. The vertical stick is bound to a null source. Enable switches all three
 * sources together, and disabling them also clears their pressed state.
 */
using InControl;
using UnityEngine;

public class SoftButtonProfile : UnityInputDeviceProfile
{
	public SoftControlSource left;
	public SoftControlSource right;
	public SoftControlSource action;

	public SoftButtonProfile()
	{
		this.left   = new SoftControlSource();
		this.right  = new SoftControlSource();
		this.action = new SoftControlSource();
		
		Name = "Soft Inputs";
		Meta = "A device for manually controlling inputs";
		Sensitivity = 1f;
		LowerDeadZone = 0;
		UpperDeadZone = 1;
		
		ButtonMappings = new[]
		{
			new InputControlMapping
			{
				Handle = "Left",
				Target = InputControlType.LeftBumper,
				Source = left
			},
			new InputControlMapping
			{
				Handle = "Right",
				Target = InputControlType.RightBumper,
				Source = right
			},
			new InputControlMapping
			{
				Handle = "Action 1",
				Target = InputControlType.Action1,
				Source = action
			}
		};
		
		AnalogMappings = new[]
		{
			new InputControlMapping
			{
				// The same left and right sources feed both the bumpers and this axis, so a single
				// press shows up on both controls.
				Handle = "Move X",
				Target = InputControlType.LeftStickX,
				Source = new AxisSource(left, right),
			},
			new InputControlMapping
			{
				Handle = "Move Y",
				Target = InputControlType.LeftStickY,
				Source = new NullControlSource()
			}
		};
	}

	/// <summary>
	/// Turning the sources off through their enabled setter also drops any held press and stored
	/// value.
	/// </summary>
	public void Enable(bool value)
	{
		left.enabled   = value;
		right.enabled  = value;
		action.enabled = value;
	}

	class AxisSource : InputControlSource
	{
		InputControlSource _negative;
		InputControlSource _positive;

		public AxisSource(InputControlSource negative, InputControlSource positive)
		{
			_negative = negative;
			_positive = positive;
		}

		/// <summary>
		/// Left is checked first and wins when both are held; e.g. left and right pressed together
		/// give -1, not 0.
		/// </summary>
		public float GetValue(InputDevice inputDevice)
		{
			if (_negative.GetState(inputDevice))
			{
				return -1f;
			}

			if (_positive.GetState(inputDevice))
			{
				return 1f;
			}

			return 0f;
		}

		public bool GetState(InputDevice inputDevice)
		{
			return !_negative.GetState(inputDevice) && !_positive.GetState(inputDevice);
		}
	}
}
