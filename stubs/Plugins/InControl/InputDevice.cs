// Stand-in for the InControl plug-in (Gallant Games, early 2014 API): InputDevice, a device with the
// standard controls, and UnityInputDevice, a device that reads its profile's mappings every update.
using System;

namespace InControl
{
	public class InputDevice
	{
		/// <summary>The device answered when none is attached: every control reads zero, unpressed.</summary>
		public static readonly InputDevice Null = new InputDevice("NullInputDevice");

		readonly InputControl[] controls;

		public InputDevice(string name)
		{
			Name = name;
			controls = new InputControl[(int)InputControlType.Start + 1];
			for (int i = 0; i < controls.Length; i++)
				controls[i] = new InputControl();
			LeftStick = new TwoAxisInputControl(GetControl(InputControlType.LeftStickX), GetControl(InputControlType.LeftStickY));
			RightStick = new TwoAxisInputControl(GetControl(InputControlType.RightStickX), GetControl(InputControlType.RightStickY));
		}

		public string Name { get; set; }

		public InputControl GetControl(InputControlType controlType)
		{
			return controls[(int)controlType];
		}

		public InputControl LeftStickX { get { return GetControl(InputControlType.LeftStickX); } }
		public TwoAxisInputControl LeftStick { get; private set; }
		public TwoAxisInputControl RightStick { get; private set; }
		public InputControl DPadUp { get { return GetControl(InputControlType.DPadUp); } }
		public InputControl DPadDown { get { return GetControl(InputControlType.DPadDown); } }
		public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
		public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }
		public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
		public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }

		/// <summary>Reads the device's sources; returns 2 if a control was newly pressed, 1 if one got a new non-zero value, else 0.</summary>
		internal virtual int Update()
		{
			return 0;
		}

		/// <summary>Commits one update's readings (index = control type) to the controls.</summary>
		internal int Commit(bool[] states, float[] values)
		{
			int newInput = 0;
			for (int i = 0; i < controls.Length; i++)
				newInput = Math.Max(newInput, controls[i].Commit(states[i], values[i]));
			return newInput;
		}
	}

	public class UnityInputDevice : InputDevice
	{
		public UnityInputDevice(UnityInputDeviceProfile profile)
			: base(profile.Name)
		{
			Profile = profile;
		}

		public UnityInputDeviceProfile Profile { get; protected set; }

		/// <summary>
		/// Every button mapping's source state presses its target; every analog mapping's source value,
		/// through the profile's dead zones and sensitivity, sets its target (the larger magnitude wins when
		/// two mappings share a target, and a non-zero value counts as pressed).
		/// </summary>
		internal override int Update()
		{
			int count = (int)InputControlType.Start + 1;
			var states = new bool[count];
			var values = new float[count];

			foreach (var mapping in Profile.ButtonMappings ?? new InputControlMapping[0])
			{
				if (mapping == null || mapping.Source == null || !mapping.Source.GetState(this))
					continue;
				int t = (int)mapping.Target;
				states[t] = true;
				values[t] = 1f;
			}

			foreach (var mapping in Profile.AnalogMappings ?? new InputControlMapping[0])
			{
				if (mapping == null || mapping.Source == null)
					continue;
				float value = Profile.Adjust(mapping.Source.GetValue(this));
				int t = (int)mapping.Target;
				if (Math.Abs(value) > Math.Abs(values[t]))
					values[t] = value;
				if (value != 0f)
					states[t] = true;
			}

			return Commit(states, values);
		}
	}
}
