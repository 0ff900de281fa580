/*
 * A ScriptableObject asset that holds the game's cars as CarBase entries.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CarInfo : ScriptableObject
{
    public CarBase[] CarList;
}
