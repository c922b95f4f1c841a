// Stand-in for the InControl plug-in (Gallant Games, early 2014 API): one mapping of a profile, from a
// source to a device control.
namespace InControl
{
	public class InputControlMapping
	{
		public string Handle { get; set; }

		/// <summary>The control the source drives; a mapping that names none drives None, which nothing reads.</summary>
		public InputControlType Target { get; set; }

		public InputControlSource Source { get; set; }
	}
}
