/*
 * Runs an on-screen developer menu with Unity's immediate-mode GUI. OnGUI draws a header, then
 * either the main button list or the current BaseDevMenu page, then the last logged message and a
 * Back button. Buttons call SetMenu, which delays the switch by one frame through a coroutine,
 * closes the old page, builds a fresh page object for the chosen MenuType and opens it. A null
 * current page means the main list is showing. LogMessage is static, so pages can post text to the
 * shared message line without a reference to the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DevManager : MonoBehaviour
{
	/// <summary>
	/// Page being shown; null means the main list. Each switch builds a new page object, so a page
	/// keeps no state between visits.
	/// </summary>
	BaseDevMenu current;

	public enum MenuType
	{
		Main,
		Shop,
		Analytics,
		ChartBoost,
		EverplayGameads,
		Social,
		Profile
	}

	/// <summary>
	/// Last text passed to LogMessage; it is static, so all pages and every manager instance share
	/// one message line.
	/// </summary>
	static string message;

	public static void LogMessage(string msg)
	{
		Debug.Log(msg);
		message = msg;

	}

	IEnumerator LoadGame()
	{
		yield break;
	}

	void Start()
	{
		StartCoroutine(LoadGame());
	}
	
	void OnGUI_Main()
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();

		if ( MenuButton("Profile") )
		{
			SetMenu(MenuType.Profile);
		}

		if ( MenuButton("Shop") )
		{
			SetMenu(MenuType.Shop);
		}

		if (MenuButton("Analytics"))
		{
			SetMenu(MenuType.Analytics);
		}

		if (MenuButton("ChartBoost"))
		{
			SetMenu(MenuType.ChartBoost);
		}

		if (MenuButton("Social"))
		{
			SetMenu(MenuType.Social);
		}

		if (MenuButton("Everplay Gameads"))
		{
			SetMenu(MenuType.EverplayGameads);
		}

		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}

	void OnGUI()
	{
		GUILayout.BeginArea(new Rect(0, 0, Screen.width * 1.0f, Screen.height * 1.0f));
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// The header shows the current page's enum name, or a fixed title while the main list is
		// showing.
		GUILayout.Label(current == null ? "Tail Drift" : current.menuType.ToString());
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginVertical((GUIStyle)"box");
		GUILayout.FlexibleSpace();

		if ( current == null )
		{
			OnGUI_Main();
		}
		else
		{
			current.OnGUI();
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.Label("Message: " + message ?? string.Empty);
	
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Back is drawn only while a page is open, and it returns to the main list through
		// MenuType.Main.
		if ( current != null && MenuButton("Back") )
		{
			SetMenu(MenuType.Main);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();

		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Sizes the button to a fifth of the screen width and 9% of its height so it scales with
	/// resolution; e.g. on 1920x1080 it is 384 by 97.2 pixels.
	/// </summary>
	public static bool MenuButton( string value )
	{
		return GUILayout.Button(value, GUILayout.Height(Screen.height * 0.09f), GUILayout.Width(Screen.width * 0.2f));
	}

	/// <summary>
	/// Same as MenuButton but 30% of the screen wide, e.g. 576 pixels on a 1920-wide screen.
	/// </summary>
	public static bool MenuWideButton( string value )
	{
		return GUILayout.Button(value, GUILayout.Height(Screen.height * 0.09f), GUILayout.Width(Screen.width * 0.3f));
	}
	
	void SetMenu(MenuType menu)
	{
		StartCoroutine(DoSetMenu(menu));
	}
	
	/// <summary>
	/// Yielding first moves the swap to the next frame, so the Layout and Repaint passes of the
	/// current GUI frame both draw the same page.
	/// </summary>
	IEnumerator DoSetMenu(MenuType menu)
	{
		yield return null;

		if (current != null)
		{
			current.OnClose();
		}

		switch (menu)
		{
		case MenuType.Main:
			current = null;
			break;
		
		case MenuType.Shop:
			current = new DevShop();
			break;

		case MenuType.Analytics:
			current = new DevAnalytics();
			break;

		case MenuType.ChartBoost:
			current = new DevChartBoost();
			break;

		case MenuType.Profile:
			current = new DevProfile();
			break;
		case MenuType.EverplayGameads:
			current = new DevEveryplayGameads();
			break;
		case MenuType.Social:
			current = new DevSocial();
			break;
		}

		// Choosing Main leaves current null, so no OnOpen call follows.
		if (current != null)
		{
			current.OnOpen();
		}
	}
}
