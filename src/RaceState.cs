/// <summary>
/// Scoreboard of the running race, shared by the event rules and the HUDs. A bestLapTime below 0
/// means no lap has been finished yet.
/// </summary>
public class RaceState
{
	/// <summary>
	/// The running race's state, or null when no race controller exists.
	/// </summary>
	public static RaceState current
	{
		get { return RaceController.Instance != null ? RaceController.Instance.raceState : null; }
	}

	public int score;
	public float timeLeft;
	public int timeGatesHit;
	public float currentLapTime;
	public float lapStartTime;
	public float bestLapTime = -1;
}
