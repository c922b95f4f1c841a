/*
 * Hands its map to whichever UI is present: the title UI when the Title menu root is loaded,
 * otherwise a LeagueUIController found in the scene. It then destroys itself, and if neither UI is
 * found it stays.
 */
using UnityEngine;

public class LeagueMapLoader : MonoBehaviour
{
	public LeagueMapController source;
    
    void DestroySelf()
    {
	    Object.Destroy(gameObject);
		foreach(var comp in GetComponents<MonoBehaviour>())
		{
			comp.gameObject.SetActive(false);
		}
    }
	
	// Use this for initialization
	void Start () 
	{
		if(UIMenuRoot.isLoaded(UIMenuRoot.UIMenuRootType.Title))
		{
			TitleUI.AssignLeagueMap(source);
			
			DestroySelf();
		}
		else
		{
		    var leagueUI = Object.FindObjectOfType<LeagueUIController>();
		    if(leagueUI != null)
		    {
			    leagueUI.SetActiveMap(source);
			    
			    DestroySelf();
		    }
		}
	}
}
