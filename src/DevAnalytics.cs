/*
 * Developer menu page that reports its opening and closing through DevManager.LogMessage, which
 * also puts the text in the menu's message line; its body draws nothing.
 */
using UnityEngine;

public class DevAnalytics : BaseDevMenu
{
	public override DevManager.MenuType menuType { get { return DevManager.MenuType.Analytics; } }

	public override void OnOpen()
	{
		DevManager.LogMessage("Opened analytics");
	}

	public override void OnClose()
	{
		DevManager.LogMessage("Closed analytics");
	}

	public override void OnGUI()
	{
		// Centres an empty column; the begin and end calls stay paired so the surrounding layout
		// stays balanced.
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
}
