// Stand-in for the InControl plug-in (Gallant Games, early 2014 API): InputManager, the static list of
// attached devices. Nothing is attached unless the game attaches it (no joystick is ever detected).
// ActiveDevice is the first device attached, then whichever device last had new input.
using System;
using System.Collections.Generic;

namespace InControl
{
	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();

		public static event Action<InputDevice> OnDeviceAttached;
		public static event Action<InputDevice> OnDeviceDetached;
		public static event Action<InputDevice> OnActiveDeviceChanged;

		static InputManager()
		{
			ActiveDevice = InputDevice.Null;
		}

		public static List<InputDevice> Devices
		{
			get { return devices; }
		}

		public static InputDevice ActiveDevice { get; private set; }

		/// <summary>Starts with no devices and the null device active (the event subscriptions stay).</summary>
		public static void Setup()
		{
			devices.Clear();
			ActiveDevice = InputDevice.Null;
		}

		public static void AttachDevice(InputDevice inputDevice)
		{
			if (inputDevice == null || devices.Contains(inputDevice))
				return;
			devices.Add(inputDevice);
			if (OnDeviceAttached != null)
				OnDeviceAttached(inputDevice);
			if (ActiveDevice == InputDevice.Null)
				SetActive(inputDevice);
		}

		/// <summary>
		/// Updates every device. The device with the newest input becomes the active device: a new press
		/// counts before a new analog value, the active device before another, then the last in the list.
		/// </summary>
		public static void Update()
		{
			InputDevice best = null;
			int bestInput = 0;
			foreach (var device in devices.ToArray())
			{
				int input = device.Update();
				if (input > bestInput || (input == bestInput && input > 0 && best != ActiveDevice))
				{
					best = device;
					bestInput = input;
				}
			}
			if (best != null && best != ActiveDevice)
				SetActive(best);
		}

		static void SetActive(InputDevice device)
		{
			ActiveDevice = device;
			if (OnActiveDeviceChanged != null)
				OnActiveDeviceChanged(device);
		}
	}
}
