/// <summary>
/// Control type of the legacy SettingsController; an unset value reads as 0, the tap controls.
/// </summary>
public enum ControlType
{
	Tap = 0,
	Tilt
}
