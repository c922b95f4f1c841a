/*
 * Developer menu page that does nothing on open or close and draws an empty, horizontally centred
 * column.
 */
using UnityEngine;

public class DevEveryplayGameads : BaseDevMenu
{
	public override DevManager.MenuType menuType { get { return DevManager.MenuType.EverplayGameads; } }

	public override void OnOpen()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnGUI()
	{

		// Each Begin call has a matching End call; leaving one unmatched makes GUILayout report
		// layout errors.
		GUILayout.BeginHorizontal();

		GUILayout.FlexibleSpace();

		GUILayout.BeginVertical();

		GUILayout.EndVertical();

		GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();

	}
}
