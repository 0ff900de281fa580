/*
 * ScriptableObject asset holding the level list that LevelManager searches by levelId.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelInfo : ScriptableObject
{
    public LevelBase[] LevelList;
}
