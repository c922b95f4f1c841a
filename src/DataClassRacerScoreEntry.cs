/*
 * Formats a racer's live standing for score labels as an ordinal position with a superscript
 * suffix and a time in minutes, seconds and hundredths. Update is a coroutine that rewrites both
 * labels every half second until the racer finishes, and it writes them at least once.
 */
using System.Collections;
using UnityEngine;
using TimeSpan = System.TimeSpan;

public class DataClassRacerScoreEntry
{
	public string name;
	public Racer racer;
	
	public DataClassRacerScoreEntry()
	{
	}
	
	public string GetPositionString()
	{
		// Positions other than 1, 2 and 3 keep "th", so 4 gives 4[sup]th[/sup].
		var posStr = "th";
		switch(racer.PositionInRace)
		{
		    case 1:
		        posStr = "st";
		        break;
		    case 2:
		        posStr = "nd";
		        break;
		    case 3:
		        posStr = "rd";
		        break;
		}
		
		return string.Format("{0}[sup]{1}[/sup]", racer.PositionInRace, posStr);
	}
	
	public string GetTimeString()
	{
		var time = TimeSpan.FromSeconds(racer.RaceTime);
		
		var minutes = time.Minutes;
		var seconds = time.Seconds;
		var hundredths = time.Milliseconds / 10;
		
		if(hundredths >= 100)
		{
		   seconds++;
		   hundredths = 0;
		}
		
		return string.Format("{0}:{1:00}:{2:00}", minutes, seconds, hundredths);
	}
	
	internal IEnumerator Update(GameObject gameObject, UILabel timeLabel, UILabel posLabel)
	{
		do
		{
			posLabel.text = GetPositionString();
			timeLabel.text = GetTimeString();
			
			yield return new WaitForSeconds(0.5f);
		} while(!racer.FinishedRace);
	}
}
