using UnityEngine;

/// <summary>
/// Every input on the race-over screen skips to the summary.
/// </summary>
public class EventOverUIController : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnPressAction()
	{
       OnClick_Skip();
    }
	
	void OnPressStart()
	{
       OnClick_Skip();
     }
	
    void OnClickBack()
    {
        OnClick_Skip();
    }
	
    /// <summary>
    /// Back closes the active menu first, so EventSummary opens on top of whatever was under it.
    /// </summary>
    public void OnClick_Skip()
    {
		GlobalUI.Back();
		GlobalUI.EventSummary();
	}
	
	public void OnChangeCamera()
	{
		RacerCamera.Instance.ShowNextPostRaceTarget();
	}
}
