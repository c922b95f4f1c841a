/*
 * Shows the active league and event titles from PlayState.current each time its menu opens, and
 * loads that event when clicked.
 */
using UnityEngine;

public class LandingPlayButton : MonoBehaviour 
{
	public UILabel leagueName;
	public UILabel eventName;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void Refresh()
	{
		leagueName.text = PlayState.current.activeLeague.title;
		eventName.text = PlayState.current.activeEvent.title;
	}
	
	void OnMenuOpen()
	{
		Refresh();
	}
	
	public void OnClick()
	{
		TitleUI.LoadEvent();
	}
}
