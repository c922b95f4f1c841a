// Stand-in for the InControl plug-in (Gallant Games, early 2014 API): the standard control names of a device.
// The numbers are those the game's code was compiled against (LeftStickY = 2, LeftBumper = 13 ... Start = 20).
namespace InControl
{
	public enum InputControlType
	{
		None = 0,
		LeftStickX = 1,
		LeftStickY = 2,
		LeftStickButton = 3,
		RightStickX = 4,
		RightStickY = 5,
		RightStickButton = 6,
		DPadUp = 7,
		DPadDown = 8,
		DPadLeft = 9,
		DPadRight = 10,
		LeftTrigger = 11,
		RightTrigger = 12,
		LeftBumper = 13,
		RightBumper = 14,
		Action1 = 15,
		Action2 = 16,
		Action3 = 17,
		Action4 = 18,
		Back = 19,
		Start = 20
	}
}
