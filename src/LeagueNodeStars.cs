/*
 * Shows or hides a row of star sprites through the required TweenToggle and colours them to
 * reflect an event result.
 */
using UnityEngine;

[RequireComponent(typeof(TweenToggle))]
public class LeagueNodeStars : MonoBehaviour {
	public UISprite oneStar;
	public UISprite twoStar;
	public UISprite threeStar;
	public Color inactiveColour;
	public Color activeColour;
	public UISprite[] stars;
	
	public void Show(bool value, bool immediate = false) {
		if(value) {
			GetComponent<TweenToggle>().Show(immediate);
		} else {
			GetComponent<TweenToggle>().Hide(immediate);
		}
	}
	void Start () {
	}
	
	void SetVisible(bool value) {
		foreach(UISprite s in stars) {
			s.gameObject.SetActive(value);
		}
	}
	
	public void SetStarValue(EventResultType? result) {
		// A null result counts as None. The enum's integer value is the number of stars lit, so a
		// value of 2 colours stars 0 and 1 active and the rest inactive.
		int value = (int)(result ?? EventResultType.None);
		
		for(int i = 0; i < stars.Length; i++) {
			UISprite sprite = stars[i];
			sprite.gameObject.SetActive(true);
			if(i < value) {
				sprite.color = activeColour;
			} else {
				sprite.color = inactiveColour;
			}
		}
	}
	
	public void Animate() {
		TweenToggle tween = GetComponent<TweenToggle>();
		tween.Hide(true);
		tween.Show(false);
	}
	
}
