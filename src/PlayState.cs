/*
 * Holds the player's current race selection in one static instance: league, event, vehicle,
 * vehicle class, boosts and the last result. The league and event getters fall back to the
 * settings defaults when nothing is set. ClearRaceResult and ClearLeagueSelection reset parts of
 * this state between races. Apply adds the video boost only while hasVideoBoost is false, and
 * ClearBoosts is what resets that flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PlayState
{
	private League _activeLeague;
	private AbstractEvent _activeEvent;

	public static PlayState current { get; private set; }

    static PlayState()
    {
        current = new PlayState();
    }

    /// <summary>
    /// Does nothing while the boost list has not been created yet.
    /// </summary>
    public static void DetachEvents() {
        if (current.activeBoosts != null) {
            current.activeBoosts.ForEach(b => b.DetachEvents());
        }
    }

	public League activeLeague { get { return (_activeLeague == null) ? ServiceManager.Settings.defaultLeague : _activeLeague; } set { _activeLeague = value; } }
	// Likewise the event falls back to the settings default when none is chosen (the class select clears it).
	public AbstractEvent activeEvent { get { return (_activeEvent == null) ? ServiceManager.Settings.defaultEvent : _activeEvent; } private set { _activeEvent = value; } }
    public EventResult activeEventResult { get; private set; }
	public VehicleClass activeVehicleClass { get; private set; }
    public Vehicle activeVehicle { get; private set; }
    public List<RaceBoost> activeBoosts { get; private set; }
	public bool hasVideoBoost { get; private set;}

    public void LoadPlayNowData() {
        League defaultLeague = ServiceManager.Settings.defaultLeague;
        Vehicle defaultVehicle = ServiceManager.Settings.defaultVehicle;
        AbstractEvent defaultEvent = ServiceManager.Settings.defaultEvent;
        SetActiveLeague(defaultLeague);
        SetActiveVehicle(defaultVehicle);
        SetActiveEvent(defaultEvent);
    }

    /// <summary>
    /// Because the getter falls back to the default league, this is false only when both the chosen
    /// and the default league are null.
    /// </summary>
    public bool hasActiveLeague { get { return null != activeLeague; } }

    public void SetEventResult( EventResult result ) {
        activeEventResult = result;
    }

    /// <summary>
    /// Also overwrites any class chosen through SetActiveVehicleClass with the league's class; a
    /// null league throws here.
    /// </summary>
    public void SetActiveLeague( League league )
	{
        _activeLeague = league;
		activeVehicleClass = league.vehicleClass;
	}

    public void SetActiveVehicle( Vehicle vehicle ) {
        activeVehicle = vehicle;
    }

	public void SetActiveEvent( AbstractEvent leagueEvent )
	{
        activeEvent = leagueEvent;
	}

	public void SetActiveVehicleClass( VehicleClass vehicleClass )
	{
		activeVehicleClass = vehicleClass;
	}

	public void ClearBoosts()
	{
		activeBoosts = new List<RaceBoost>();
		hasVideoBoost = false;
	}

	public void AddBoost( RaceBoost boost )
	{
Debug.Log( "Adding boost " + boost.name );
		// The list stays null until ClearBoosts or the first AddBoost, so it is created on demand.
		if( activeBoosts == null )
			activeBoosts = new List<RaceBoost>();

		activeBoosts.Add( boost );
        // Init runs on every add, including a second add of the same boost, which leaves a
        // duplicate in the list.
        boost.Init();
	}

	public bool hasBoost( RaceBoost raceBoost )
	{
		if( activeBoosts == null )
			return false;

		return activeBoosts.Contains( raceBoost );
	}

	public void ClearRaceResult()
	{
		activeEventResult = null;
		ClearBoosts();
	}

	public void ClearLeagueSelection()
	{
        Debug.Log("Clearing league selection");
		// After this, both the league and event getters return the settings defaults again.
		activeLeague = null;
        activeEvent = null;
	}

    public bool activateUpgradeModeInHangar { get; set; }

    public static void Apply(Reward reward) {
        // The hasVideoBoost flag stops a second video boost being added until ClearBoosts clears
        // it.
        if (reward.boost && !current.hasVideoBoost) {
            current.AddBoost(ServiceManager.Instance.settings.videoBoost);
            current.hasVideoBoost = true;
        }
    }
}
