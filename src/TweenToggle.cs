/*
 * Shows and hides a group of tweens together: every UITweener on this object and on
 * remoteTweenObjects plays forward to show and in reverse to hide. OnShowComplete or
 * OnHideComplete fires once none is still enabled. show holds the wanted state and isTweening
 * whether a transition is running. Before Start, Show and Hide only set showOnStart. With
 * bindToMenu the toggle follows menu open and close and is never deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenToggle : MonoBehaviour {
	public bool showOnStart;
	public bool disableOnHide = true;
	System.Action onHideOneshot;
	public bool bindToMenu = false;
	bool show;
	
	bool blockTweenCompleteEvent;
	
	bool _isTweening;
	public bool isTweening {
		get { return _isTweening;}
		private set { _isTweening = value;} }
	
	public bool isShown {
		get { return show; }}
	
	public List<GameObject> remoteTweenObjects;
	TweenToggle[] queuedToShow;
	
	bool hasStarted;
	List<UITweener> _tweens;
	/// <summary>
	/// Built on first access, and each tween then gets onTweenFinished as its finish callback.
	/// </summary>
	List<UITweener> tweens {
		get {
			if (_tweens == null) {
				_tweens = new List<UITweener>(GetComponents<UITweener>());
				if (remoteTweenObjects != null && remoteTweenObjects.Count > 0) {
					foreach (var go in remoteTweenObjects) {
						var tws = go.GetComponents<UITweener>();
						if (tws != null && tws.Length > 0) {
							_tweens.AddRange(tws);
						}
					}
				}
				foreach (var tween in tweens) {
					tween.AddOnFinished(new EventDelegate(onTweenFinished));
				}
			}
			return _tweens;
		}
	}
	
	public delegate void OnToggleCompleteHandler(TweenToggle sender);
	public event OnToggleCompleteHandler OnShowComplete;
	public event OnToggleCompleteHandler OnHideComplete;
	
	void Start(){
		hasStarted = true;
		// A toggle bound to a menu starts shown. Hidden toggles reset their tweens and, with
		// disableOnHide, deactivate the tween objects and this object.
		show = showOnStart || bindToMenu;
		isTweening = show;
		foreach (var tween in tweens) {
			tween.enabled = show;
			if(!show && disableOnHide) {
				tween.gameObject.SetActive(false);
			}
			if (!show) {
				tween.ResetToBeginning();
			}
		}
		
		if(!show && disableOnHide) {
			gameObject.SetActive(false);
		}
		
	}

	void OnMenuOpen() {
		if (bindToMenu) {
			Show(false);
		}
	}

	void OnMenuClose() {
		if (bindToMenu) {
			Hide(false);
		}
	}

	public void HideThenShow(params TweenToggle[] other) {
		if (queuedToShow != null && queuedToShow.Length > 0) {
			Debug.LogWarning("Next tween is already queued with toggle " + gameObject.name);
			for (int i = 0; i < queuedToShow.Length; i++) {
				Debug.Log("already queued: " + queuedToShow[i].name);
			}
		}
		queuedToShow = other;
		Hide(false);
	}

	public void Hide(System.Action callback) {
		onHideOneshot = callback;
		Hide(false);
	}

	public void Hide(bool immediate = false) {
		// This also covers a Hide before Start on a toggle set to show on start: it clears that
		// flag and completes the hide at once.
		if(show || (!hasStarted && showOnStart)){
			show = false;
			
			showOnStart = false;
			if(!hasStarted) {
				CompleteHide();
				return;
			}
			if(immediate) {
				HideImmediate();
			} else {
				ToggleAll();
			}
		}else{
			// When already hidden, the completion events fire again. Queued toggles show now
			// unless a hide tween is still running, in which case onTweenFinished shows them.
			CompleteHide();
			if (!isTweening && queuedToShow != null) {
				foreach (var other in queuedToShow) {
					other.Show(false);
				}
				queuedToShow = null;
			}
		}
	}

	/// <summary>
	/// Before Start, this only marks the toggle to show and activates the object so Start can run.
	/// A toggle that is already shown just fires OnShowComplete again.
	/// </summary>
	public void Show(bool immediate = false) {
		if(!show){
			if(!hasStarted){
				showOnStart = true;
				isTweening = true;
				gameObject.SetActive(true);
				return;
			}
			
			gameObject.SetActive(true);
			show = true;
			if(immediate){
				ShowImmediate();
			}else{
				ToggleAll();
			}
		}else{
			// Call the event manually
			CompleteShow();
		}
	}
	
	public void SetVisible(bool visible, bool immediate = false) {
		if (visible) {
			Show(immediate);
		} else {
			Hide(immediate);
		}
	}

	/// <summary>
	/// Completion is reported only when no tween is enabled. For example, with three tweens only
	/// the last to finish brings the count to 0.
	/// </summary>
	void onTweenFinished() {
		if (blockTweenCompleteEvent) {
			return;
		}
		
		int count = 0;
		foreach (var tween in tweens) {
			if (tween.enabled)
				count++;
		}
		if (count == 0) isTweening = false;
		
		if (count == 0) {
			if (show) {
				CompleteShow();
			} else {
				if (disableOnHide) {
					if (bindToMenu) {
						Debug.LogWarning("Cannot disable a tween toggle when bound to a menu");
					} else {
						gameObject.SetActive(false);
						foreach (var tweenedGameObject in remoteTweenObjects) {
							tweenedGameObject.SetActive(false);
						}
					}
				}
				CompleteHide();
				if (queuedToShow != null) {
					foreach (var other in queuedToShow) {
						other.Show(false);
					}
					queuedToShow = null;
				}
			}
		}
	}
	
	/// <summary>
	/// The one-shot is cleared before it runs, so a new Hide(callback) issued inside it is kept.
	/// </summary>
	void CompleteHide() {
		if (onHideOneshot != null) {
			System.Action _onHideOneshot = onHideOneshot;
			onHideOneshot = null;
			_onHideOneshot();
		}
		if (OnHideComplete != null) 
			OnHideComplete(this);
	}
	
	void CompleteShow() {
		if (OnShowComplete != null) 
			OnShowComplete(this);
	}

	/// <summary>
	/// Finish callbacks are blocked while each tween is repositioned, so only the reverse play that
	/// follows can report completion.
	/// </summary>
	void HideImmediate() {
		if(tweens.Count == 0){
			isTweening = false;
			onTweenFinished();
		}else{
			isTweening = true;
			foreach (var tween in tweens) {
				blockTweenCompleteEvent = true;
				tween.gameObject.SetActive(true);
				tween.PlayForward();
				tween.ResetToBeginning();
				blockTweenCompleteEvent = false;
				tween.PlayReverse();
			}
		}
	}

	void ShowImmediate() {
		if (tweens.Count == 0) {
			isTweening = false;
			onTweenFinished();
		} else {
			isTweening = true;
			foreach (var tween in tweens) {
				blockTweenCompleteEvent = true;
				tween.gameObject.SetActive(true);
				tween.PlayReverse();
				tween.ResetToBeginning();
				blockTweenCompleteEvent = false;
				tween.PlayForward();
			}
		}
	}

	/// <summary>
	/// With no tweens, the finish logic runs at once, so the completion events still fire within
	/// this call.
	/// </summary>
	void ToggleAll() {
		isTweening = true;
		if (tweens.Count == 0) {
			isTweening = false;
			onTweenFinished();
		}else{

			foreach (var tween in tweens) {
				if (show) {
					tween.gameObject.SetActive(true); 
					tween.PlayForward();
				} else {
					tween.PlayReverse();
				}
			}
		}
	}
}
