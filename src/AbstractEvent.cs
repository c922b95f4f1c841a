using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Encapsulates the logic for Race Events such as Classic Races, Time Extensions, Elimination, etc.
/// Gets information from the RaceController, which drives the current event.
/// </summary>
public abstract class AbstractEvent : ScriptableObject {
	
    public delegate void OnScoreChangedHandler (int score, string description);
	public event OnScoreChangedHandler OnScoreChanged;

	// Identification Information
	public string id;
	public string title;

	public bool unlocked;

	public string scene;
	public VictoryCondition victory;

	public int aiCount;
	public League aiLeauge;
	public int aiUpgradesMin;
	public int aiUpgradesMax = 1;
	public bool canHaveSpeedUpgrades;
	public bool canHaveHandlingUpgrades;
	public bool canHaveAccelerationUpgrades;
	public bool canHaveSpecialUpgrades;

    public List<ProgressData> progressResult;

    /// <summary>
    /// Seeds UnityEngine.Random before racers spawn, fixing AI vehicle choice for this event.
    /// </summary>
    public int seed = 12345;
    public float aiDifficulty = 1f;
	/// <summary>
	/// Index into the track's spawn points; if it is out of range no player is spawned.
	/// </summary>
	public int playerSpawnIndex = 5;

	virtual public int LapCount { get {return 0;} }


	public abstract RaceEventType EventType { get; }

    /// <summary>
    /// Called when race starts.
    /// </summary>
    public abstract void StartEvent ( );

    /// <summary>
    /// Called each frame during race.
    /// </summary>
    public abstract void UpdateEvent ( );
    /// <summary>
    /// Called each frame after the player finishes, while the other racers are still driving.
    /// </summary>
    public abstract void UpdatedFinishedEvent ( );

    /// <summary>
    /// Called when race finishes.
    /// </summary>
    public abstract void FinishEvent ( );

    /// <summary>
    /// Returns a number between 0-1 representing race result.
    /// 0 = Terrible. 1 = Perfect.
    /// </summary>
    /// <returns>The result normal.</returns>
    public abstract float GetResultNormal ( );

    /// <summary>
    /// Returns the current score. 
    /// </summary>
    /// <returns>The current score.</returns>
    public abstract int GetCurrentScore ( );
    public abstract void SetCurrentScore ( int score );
    public abstract void IncrementCurrentScore(int score, string description);

	public abstract string iconSprite { get; }


	public abstract float GetRaceProgress (Racer racer);



    [System.Serializable]
    public class ProgressData {
        /// <summary>
        /// Normalized progress 0-1.
        /// </summary>
        public float normal;
        public string text;
        /// <summary>
        /// Null when this progress step awards no star.
        /// </summary>
        public EventResultType? star;
    }

    protected abstract void SubscribeEvents ();
    protected abstract void UnsubscribeEvents ();

    /// <summary>
    /// Raises the on score changed event.
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="description">Description.</param>
    protected void RaiseOnScoreChanged(int score, string description = null) {
        if (OnScoreChanged != null) {
            OnScoreChanged(score, description);
        }
    }


    /// <summary>
    /// Casts without checking; a wrong T throws InvalidCastException.
    /// </summary>
    public T GetAsType<T> ( ) where T : AbstractEvent {
        return (T)this;
    }
}
