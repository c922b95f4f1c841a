/*
 * Root panel of the plane select menu. It forwards skins, upgrade, race and back presses to the
 * PlaneSelectController found among its parents.
 */
using UnityEngine;

[RequireComponent(typeof(ControlGroup))]
public class PlanePanelRoot : MonoBehaviour {
	[HideInInspector]
	public ControlGroup controlGroup;
	
	private PlaneSelectController planeSelectController;
	
	void Awake() {
		controlGroup = GetComponent<ControlGroup>();
		planeSelectController = NGUITools.FindInParents<PlaneSelectController>(this.gameObject);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	void OnPressAction2() {
		OnClick_Back();
	}
	
	public void OnClick_Skins() {
		planeSelectController.Skins();
	}
	public void OnClick_Upgrade() {
		planeSelectController.Upgrade();
	}
	
	public void OnClick_Race() {
		TitleUI.LoadEvent();
	}
	
	/// <summary>
	/// Previews are cleared before the back event so the vehicle and camera return to their plain
	/// state.
	/// </summary>
	public void OnClick_Back() {
		planeSelectController.ClearPreviews();
		planeSelectController.Back();
	}
	
}
