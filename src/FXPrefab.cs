/*
 * Serializable pairing of an effect prefab with the hardpoint id it attaches to.
 */
using System;
using UnityEngine;

[Serializable]
public class FXPrefab
{
    public FXHardpoint.ID id;
    public GameObject prefab;
}
