/// <summary>
/// Logical buttons whose first-press flags ControlManager publishes.
/// </summary>
public enum ControlInput
{
	Back,
	Start,
	Left,
	Right,
	Up,
	Down,
	Action,
	Action2
}
