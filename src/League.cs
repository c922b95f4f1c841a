/*
 * Asset describing a league: its id, vehicle class, title and scene name, unlock, default and
 * coming-soon flags, its reward, and an ordered list of events.
 */
using System.Collections.Generic;
using UnityEngine;

public class League : ScriptableObject
{
    public string id;
    public VehicleClass vehicleClass;

	public bool isComingSoon;

    public string title;
	public string scene;

    public bool unlocked;
    public bool isDefault;

    public Reward reward;

    public List<AbstractEvent> events = new List<AbstractEvent>();
}
