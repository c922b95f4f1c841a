/*
 * Asset data for a trail effect: a display title, an id, a colour and the effect prefabs tied to
 * hardpoint ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class Contrail : ScriptableObject
{
	public string title;
    public string id;
    public Color colour;


    public List<FXPrefab> prefabs;
}
