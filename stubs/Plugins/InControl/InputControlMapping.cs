// Stand-in for the InControl plug-in (Gallant Games, early 2014 API): one mapping of a profile, from a
// source to a device control.
namespace InControl
{
	public class InputControlMapping
	{
		public string Handle { get; set; }

		/// <summary>
		/// The control the source drives. A mapping that names none drives the left stick's X axis (the
		/// game's "Move X" mappings leave it unset and steer through LeftStickX).
		/// </summary>
		public InputControlType Target { get; set; } = InputControlType.LeftStickX;

		public InputControlSource Source { get; set; }
	}
}
