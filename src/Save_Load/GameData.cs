/*
 * Save payload: the equipped weapon name and twelve item name slots.
 */
using System;
using UnityEngine;


[Serializable]
public class GameData
{
    public string mainWeaponName;
    public string[] itemName = new string [12];
}
