// Stand-in for the InControl plug-in (Gallant Games, early 2014 API): UnityInputDeviceProfile, the base of
// the game's device profiles, which set these in their constructors.
using System;

namespace InControl
{
	public abstract class UnityInputDeviceProfile
	{
		protected UnityInputDeviceProfile()
		{
			Sensitivity = 1f;
			LowerDeadZone = 0f;
			UpperDeadZone = 1f;
			ButtonMappings = new InputControlMapping[0];
			AnalogMappings = new InputControlMapping[0];
		}

		public string Name { get; protected set; }
		public string Meta { get; protected set; }
		public float Sensitivity { get; protected set; }
		public float LowerDeadZone { get; protected set; }
		public float UpperDeadZone { get; protected set; }
		public InputControlMapping[] ButtonMappings { get; protected set; }
		public InputControlMapping[] AnalogMappings { get; protected set; }

		/// <summary>
		/// An analog reading through the dead zones (magnitudes up to LowerDeadZone read 0, from UpperDeadZone
		/// on read 1, linear between) and then the sensitivity, kept within -1..1.
		/// </summary>
		internal float Adjust(float value)
		{
			float magnitude = Math.Abs(value);
			if (magnitude <= LowerDeadZone)
				return 0f;
			float range = UpperDeadZone - LowerDeadZone;
			float scaled = range > 0f ? Math.Min((magnitude - LowerDeadZone) / range, 1f) : 1f;
			return Math.Clamp(Math.Sign(value) * scaled * Sensitivity, -1f, 1f);
		}
	}
}
