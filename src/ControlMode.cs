/// <summary>
/// Player input scheme. Stored by value in the options, so new members go at the end.
/// </summary>
public enum ControlMode
{
	None,
	Tap,
	Tilt,
	Controller
}
