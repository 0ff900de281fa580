/*
 * ScriptableObject asset holding the world list that LevelManager searches by worldId.
 */
using UnityEngine;
using System;

[System.Serializable]
public class WorldInfo : ScriptableObject
{
    public WorldBase[] WorldList;
}
