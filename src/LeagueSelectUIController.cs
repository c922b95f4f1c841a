/*
 * League picker over a LeagueList. Left and right step through the leagues. OnChange shows the
 * next and previous buttons only when the list has more entries that way, and the action and start
 * keys select.
 */
using UnityEngine;

[RequireComponent(typeof(UIMenuController))]
public class LeagueSelectUIController : MonoBehaviour {
	UIMenuController controller;
	
	public LeagueList leagueList;
	public GameObject nextButton;
	public GameObject prevButton;
	
	// Use this for initialization
	void Start(){
		controller = GetComponent<UIMenuController>();
	}
	
	// Update is called once per frame
	void Update() {
		
	}

	public void OnChange(League league) {
		nextButton.gameObject.SetActive(leagueList.hasNext);	
		prevButton.gameObject.SetActive(leagueList.hasPrev);
	}

	/// <summary>
	/// A locked league is ignored silently; only an unlocked one opens its league screen.
	/// </summary>
	public void Select() {
		if (ProfileManager.isLeagueUnlocked(leagueList.selected.league)) {
			TitleUI.League(leagueList.selected.league, false);
		}
	}
	
	public void OnClick_Select() {
		Select();
	}

	void OnPressLeft() {
		leagueList.Prev();
	}
	
	void OnPressRight() {
		leagueList.Next();
	}
	
	void OnPressAction() {
		leagueList.Select(leagueList.selected);
	}

	void OnPressAction2() {
		TitleUI.Back();
	}

	void OnPressStart() {
		OnPressAction();
	}
}
