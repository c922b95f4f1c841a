/*
 * Placeholder developer menu page: it reports its menu type and does nothing on open, close or
 * draw.
 */
using UnityEngine;

public class DevChartBoost : BaseDevMenu
{
	public override DevManager.MenuType menuType { get { return DevManager.MenuType.ChartBoost; } }

	public override void OnOpen()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnGUI()
	{
	}
}
