/*
 * Tracks which league button in a row is selected and reports changes to the
 * LeagueSelectUIController found among its parents. On menu open it focuses the button for the
 * league saved in the profile. When no league is saved, it focuses the first league flagged as
 * default. Pressing a button that is not yet selected counts as a change, and pressing the
 * selected button again confirms it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueList : MonoBehaviour {
	private int selectedIndex;
	
	private LeagueSelectUIController controller;
	
	public List<LeagueButton> leagueButtons;
	public LeagueButton selected { get; private set; }
	
	public UIScrollView scrollView;
	public bool hasNext {
		get {
			return selectedIndex < leagueButtons.Count - 1;
		}
	}
	public bool hasPrev {
		get {
			return selectedIndex > 0;
		}
	}
	
	void Awake () {
		controller = NGUITools.FindInParents<LeagueSelectUIController>(this.gameObject);
	}
	
	/// <summary>
	/// When a saved league exists, it is matched by identity; otherwise the isDefault flag decides.
	/// The first match wins, and a miss only logs an error.
	/// </summary>
	void SetDefault() {
		selected = null;
		League savedLeague = ProfileManager.GetCurrentLeague();
		LeagueButton defaultButton = null;
		foreach(LeagueButton leagueButton in leagueButtons) {
			if(savedLeague == null && leagueButton.league.isDefault) {
				defaultButton = leagueButton;
				break;
			} else if(savedLeague != null && leagueButton.league == savedLeague) {
				defaultButton = leagueButton;
				break;
			}
		}
		if(defaultButton == null) {
			Debug.LogError("No default league found");
		} else {
			defaultButton.Focus();
		}
		
	}
	
	public void Select(LeagueButton button) {
		if(selected != button) {
			selected = button;
			selectedIndex = leagueButtons.IndexOf(selected);
			
			// Only the selected button and its immediate neighbours stay clickable. With
			// selectedIndex 2, colliders 1, 2 and 3 are enabled and all others are disabled.
			for(int i = 0; i < leagueButtons.Count; i++) {
				leagueButtons[i].collider.enabled = (i >= selectedIndex-1 && i <= selectedIndex+1);
			}
			controller.OnChange(selected.league);
		} else {
			controller.Select();
		}
	}
	
	public void Next() {
		if(selectedIndex < leagueButtons.Count - 1) {
			leagueButtons[selectedIndex+1].Focus();
		}
	}
	
	public void Prev() {
		if(selectedIndex > 0) {
			leagueButtons[selectedIndex-1].Focus();
		}
	}
	
	public void Refresh() {
		foreach(LeagueButton button in leagueButtons) {
			button.Refresh();
		}
	}
	
	void OnMenuOpen() {
		SetDefault();
	}
	
	// Use this for initialization
	void Start () {
	}
}
