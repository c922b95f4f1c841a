// Stand-in for the InControl plug-in (Gallant Games, early 2014 API): control sources, which a profile's
// mappings read every InputManager.Update. InputControlSource is an interface in that API; NullControlSource
// reads nothing.
namespace InControl
{
	public interface InputControlSource
	{
		float GetValue(InputDevice inputDevice);
		bool GetState(InputDevice inputDevice);
	}

	public class NullControlSource : InputControlSource
	{
		public float GetValue(InputDevice inputDevice)
		{
			return 0f;
		}

		public bool GetState(InputDevice inputDevice)
		{
			return false;
		}
	}
}
