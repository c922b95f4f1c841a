/*
 * Developer menu page for the Social entry; opening, closing and drawing it do nothing.
 */
using UnityEngine;

public class DevSocial : BaseDevMenu
{
    public override DevManager.MenuType menuType { get { return DevManager.MenuType.Social; } }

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
