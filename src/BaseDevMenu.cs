/// <summary>
/// Contract for one developer menu page: DevManager calls OnOpen when switching to it, OnGUI while
/// it is shown and OnClose when switching away.
/// </summary>
public abstract class BaseDevMenu
{
	public abstract DevManager.MenuType menuType { get; }

	public abstract void OnOpen();

	public abstract void OnClose();

	public abstract void OnGUI();
}
