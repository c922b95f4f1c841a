/*
 * Keeps its three labels disabled from Awake until SetData fills in the position, name and time
 * from a score entry, so unused rows show nothing.
 */
using UnityEngine;

public class UIClassicRacerScoreEntry : MonoBehaviour
{
	public UILabel positionLabel;
	public UILabel nameLabel;
	public UILabel timeLabel;
	
	void Awake()
	{
		positionLabel.enabled = false;
		nameLabel.enabled = false;
		timeLabel.enabled = false;
	}
	
	public void SetData(DataClassRacerScoreEntry data)
	{
		positionLabel.enabled = true;
		nameLabel.enabled = true;
		timeLabel.enabled = true;
		
		positionLabel.text = data.GetPositionString();
		nameLabel.text = data.name;
		timeLabel.text = data.GetTimeString();
	}
}
