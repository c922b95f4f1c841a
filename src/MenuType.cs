/// <summary>
/// Menus of the UI framework. Each name is also the scene that UIMenuRoot loads additively and the
/// name of the menu's object under uiRoot. The values are stored in scenes and sent to analytics,
/// so new members go at the end.
/// </summary>
public enum MenuType
{
	__MENU_NONE__ = 0,
	Landing,
	LeagueSelect,
	League,
	ClassSelect,
	PlaneSelect,
	Credits,
	Options,
	Shop,
	BoostShop,
	InputTrap,
	Pause,
	EventOver,
	EventSummary,
	// The modal menu DialogManager opens through its UIMenuController.
	Dialog
}
