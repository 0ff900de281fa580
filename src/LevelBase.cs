/*
 * Describes one level: its art and target time are set in the level asset, while its lock, star,
 * time and completion progress live in PlayerPrefsPlus. Every progress property builds its key
 * from the world id currently stored under KEY_SELECTED_WORLD, the levelId and a suffix, then
 * reads or writes that key on each access, so the private fields only cache the last value seen.
 * Because levelId is already global (LevelManager uses 15 * world + level), the same level gets a
 * different key for each stored world. Reset writes default progress under the current world's
 * keys.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelBase
{
    /// <summary>
    /// Global id matched by LevelManager.GetLevelInfo; for world 1, level 2, it is 17.
    /// </summary>
    public int levelId;

    [SerializeField]
    private bool _isLocked = true;

    public float TimeRequiredToComplete;

    public Sprite imageLevel;
    public Sprite imageLocked;
    public Sprite imageStarAchieved;
    public Sprite imageStarLocked;

    private bool _isStarTaken;
    private float _timeTakenToComplete;
    private bool _isLevelCompletedInTime;
    private bool _isLevelComplete;
    private int _starCount;

    public bool IsLocked
    {
        get
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            // Example: with world 1 stored and levelId 17, the key is level1_17isLocked.
            string keyWorldLevelLockValue = "level" + currentWorld + "_" + levelId + "isLocked";
            _isLocked = PlayerPrefsPlus.Instance.GetBool(keyWorldLevelLockValue);

            return _isLocked;
        }
        set
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string keyWorldLevelLockValue = "level" + currentWorld + "_" + levelId + "isLocked";
            // The setter writes through immediately, so the next getter call on any object for
            // this key returns the new value.
            PlayerPrefsPlus.Instance.SetBool(keyWorldLevelLockValue, value);
            _isLocked = value;
        }
    }

    public bool StarTaken
    {
        get
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            // Same key pattern with the suffix StarTaken, e.g. level1_17StarTaken.
            string keyWorldLevelIsStarTaken = "level" + currentWorld + "_" + levelId + "StarTaken";
            _isStarTaken = PlayerPrefsPlus.Instance.GetBool(keyWorldLevelIsStarTaken);

            return _isStarTaken;
        }
        set
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string keyWorldLevelIsStarTaken = "level" + currentWorld + "_" + levelId + "StarTaken";
            PlayerPrefsPlus.Instance.SetBool(keyWorldLevelIsStarTaken,value);
            _isStarTaken = value;
        }
    }

    public float TimeTakenToComplete
    {
        get
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            // Stored as a float under the suffix TimeTakenToComplete; Reset sets it to 0.
            string keyWorldLevelTimeTakenToComplete = "level" + currentWorld+ "_" + levelId + "TimeTakenToComplete";
            _timeTakenToComplete = PlayerPrefsPlus.Instance.GetFloat(keyWorldLevelTimeTakenToComplete);

            return _timeTakenToComplete;
        }
        set
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string keyWorldLevelTimeTakenToComplete = "level" + currentWorld + "_" + levelId + "TimeTakenToComplete";
            PlayerPrefsPlus.Instance.SetFloat(keyWorldLevelTimeTakenToComplete,value);
            _timeTakenToComplete = value;
        }
    }

    public bool IsLevelCompletedInTime
    {
        get
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            // The stored key uses the spelling isLevelCompleteInTime, which differs from the
            // property name, so code that reads the key directly must use that text.
            string keyWorldLevelIsLevelCompleteInTime = "level" + currentWorld + "_" + levelId + "isLevelCompleteInTime";
            _isLevelCompletedInTime = PlayerPrefsPlus.Instance.GetBool(keyWorldLevelIsLevelCompleteInTime);

            return _isLevelCompletedInTime;
        }
        set
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string keyWorldLevelIsLevelCompleteInTime = "level" + currentWorld + "_" + levelId + "isLevelCompleteInTime";
            PlayerPrefsPlus.Instance.SetBool(keyWorldLevelIsLevelCompleteInTime,value);
            _isLevelCompletedInTime = value;
        }
    }

    public bool LevelCompleted
    {
        get
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            // Key suffix is LevelCompleted, e.g. level1_17LevelCompleted.
            string keyWorldLevelIsLevelCompleted = "level" + currentWorld + "_" + levelId + "LevelCompleted";
            _isLevelComplete = PlayerPrefsPlus.Instance.GetBool(keyWorldLevelIsLevelCompleted);

            return _isLevelComplete;
        }
        set
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string keyWorldLevelIsLevelCompleted = "level" + currentWorld + "_" + levelId + "LevelCompleted";
            PlayerPrefsPlus.Instance.SetBool(keyWorldLevelIsLevelCompleted,value);
            _isLevelComplete = value;
        }
    }

    public int StarAchievedCount
    {
        get
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            // Stored as an int under the suffix StarCount; Reset sets it to 0.
            string keyWorldLevelIsLevelStarCount = "level" + currentWorld + "_" + levelId + "StarCount";
            _starCount = PlayerPrefsPlus.Instance.GetInt(keyWorldLevelIsLevelStarCount);

            return _starCount;
        }
        set
        {
            int currentWorld = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string keyWorldLevelIsLevelStarCount = "level" + currentWorld + "_" + levelId + "StarCount";
            PlayerPrefsPlus.Instance.SetInt(keyWorldLevelIsLevelStarCount,value);
            _starCount = value;
        }
    }

    // Use this to Reset Level 
    public void Reset()
    {
        // Unlock First level at least
        if (levelId == 0)
        {
            // Id 0, the first level of the first world, starts unlocked; every other id, including
            // the first level of later worlds, is locked here.
            IsLocked = false;
        }
        else
        {
            IsLocked = true;
        }

        // All progress returns to empty: no star, time 0, not completed, not in time and zero
        // stars. Each assignment writes its own key.
        StarTaken = false;
        TimeTakenToComplete = 0f;
        LevelCompleted = false;
        IsLevelCompletedInTime = false;
        StarAchievedCount = 0;
    }
}
