/*
 * Drives the league map menu. On open it titles the panel with PlayState's active league. It then
 * either reuses the map already loaded for that league or starts loading the league's scene
 * additively. SetActiveMap adopts a map: it places the map under mapSpawn, wires its node events
 * and replaces any previous map. Directional input moves across the map, action runs the selected
 * node's action, and the secondary action goes back.
 */
using UnityEngine;

[RequireComponent(typeof(UIMenuController))]
public class LeagueUIController : MonoBehaviour {
	public League defaultLeague;
	public UILabel leagueTitle;
	public Transform mapSpawn;
	
	public LeagueMapController activeMap;
	public LeagueNodeDetailsController nodeDetails;
	public StarCount starCount;
	
	League activeLeague {
		get {
			return PlayState.current.activeLeague;
		}
	}
	
	[HideInInspector]
	public UIMenuController controller;
	
	// Use this for initialization
	void Start () {
		controller = GetComponent<UIMenuController>();
	}
	
	private void OnMenuOpen() {
		League league = activeLeague;
		leagueTitle.text = league.title;
		LoadLeagueMap();
	}
	
	private void OnMenuClose() {
	}
	
	void OnDisable() {
		if(activeMap != null) {
			activeMap.onNodeDeselect -= map_onNodeDeselect;
			activeMap.onNodeSelect -= map_onNodeSelect;
			activeMap.gameObject.SetActive(false);
		}
	}
	
	void LoadLeagueMap() {
		// Maps are matched by league id. A missing or different map starts an asynchronous scene
		// load. A matching map is reactivated and its handlers are reattached, because OnDisable
		// detached them.
		if(activeMap == null || activeMap.league.id != activeLeague.id) {
			Application.LoadLevelAdditiveAsync(activeLeague.scene);
		} else if(activeMap != null) {
			activeMap.onNodeDeselect += map_onNodeDeselect;
			activeMap.onNodeSelect += map_onNodeSelect;
			activeMap.gameObject.SetActive(true);
		}
	}
	public void SetActiveMap(LeagueMapController map) {
		NodeController defaultNode = map.defaultNode;
		map.transform.parent = mapSpawn.transform;
		map.transform.localPosition = Vector3.zero;
		map.transform.localRotation = Quaternion.identity;
		map.transform.localScale = Vector3.one;
		// Shifts the map by its origin minus the default node's position. With mapSpawn and the
		// map at (0,0,0) and the default node at (5,0,0), the map moves to (-5,0,0), so the node
		// lands on the spawn point.
		map.transform.position += map.transform.position - defaultNode.transform.position;
		map.onNodeDeselect += map_onNodeDeselect;
		map.onNodeSelect += map_onNodeSelect;
		
		if(LeagueCameraFollower.Instance != null)
			LeagueCameraFollower.Instance.map = map;
		if(activeMap != null) {
			activeMap.onNodeDeselect -= map_onNodeDeselect;
			activeMap.onNodeSelect -= map_onNodeSelect;
			Destroy(activeMap.gameObject);
		}
		
		NGUITools.SetChildLayer(map.transform, this.gameObject.layer);
		activeMap = map;
		nodeDetails.SetNode(activeMap.currentNode);
		starCount.Refresh();
	}
	
	private void map_onNodeSelect(NodeController node) {
		nodeDetails.SetNode(node);
		starCount.Refresh();
	}
	
	private void map_onNodeDeselect(NodeController node) {
	}
	
	void OnPressUp() {
		activeMap.Move(NodeController.NodeDirection.Up);
	}
	
	void OnPressDown() {
		activeMap.Move(NodeController.NodeDirection.Down);
	}
	
	void OnPressLeft() {
		activeMap.Move(NodeController.NodeDirection.Left);
	}
	void OnPressRight() {
		activeMap.Move(NodeController.NodeDirection.Right);
	}
	
	void OnPressAction() {
		nodeDetails.OnAction();
	}
	void OnPressAction2() {
		TitleUI.Back();
	}
	void OnPressStart() {
		OnPressAction();
	}
}
