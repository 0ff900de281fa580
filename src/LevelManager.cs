/*
 * A singleton that survives scene loads; it owns the world, level and car assets and answers
 * lookups by id. Scenes record the chosen world and level in SelectedWorldId and SelectedLevelId.
 * UnlockNextLevel derives the next world and level from them, stores the result in NextWorldId and
 * NextLevelId, and unlocks the matching LevelBase through its PlayerPrefsPlus-backed lock. Levels
 * are addressed by a global id of 15 per world, built by GetLevelId. SetupLevelDefault walks three
 * worlds, fifteen levels each, and ten cars to write their default values.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    static LevelManager _instance;

    [SerializeField]
    WorldInfo worldAsset;
    [SerializeField]
    LevelInfo levelAsset;
    [SerializeField]
    CarInfo carAsset;

    /// <summary>
    /// Selected and next ids are kept only in memory on this object, not in PlayerPrefsPlus.
    /// </summary>
    int _worldId;
    int _levelId;

    int _nextWorldId;
    int _nextLevelId;

    void Awake()
    {
        if (Instance == null)
        {
            //If I am the first instance, make me the Singleton
            DontDestroyOnLoad(gameObject);
            Instance = this;
            Initialize();
        }
        else
        {
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!
            if (Instance != this)
                Destroy(gameObject);
        }
    }

    public static LevelManager Instance
    {
        get
        {
            return _instance;
        }
        private set
        {
            _instance = value;
        }
    }

    void Initialize()
    {
        if(worldAsset==null)
        {
            Debug.Log("Asset is NULl");
        }
        if(levelAsset==null)
        {
            Debug.Log("Asset is NULl");
        }
        if(carAsset==null)
        {
            Debug.Log("Asset is NULl");
        }
    }

    public int SelectedWorldId
    {
        get
        {
            return _worldId;
        }
        set
        {
            _worldId = value;
        }
    }

    public int SelectedLevelId
    {
        get
        {
            return _levelId;
        }
        set
        {
            _levelId = value;
        }
    }

    public int NextWorldId
    {
        get
        {
            return _nextWorldId;
        }
        set
        {
            _nextWorldId = value;
        }
    }

    public int NextLevelId
    {
        get
        {
            return _nextLevelId;
        }
        set
        {
            _nextLevelId = value;
        }
    }

    public void UnlockNextLevel()
    {
        // Example inside a world: world 0, level 3, gives next level 4 (global id 4), which is
        // unlocked if it is still locked.
        int nextLevel = SelectedLevelId;
        int nextWorld = SelectedWorldId;

        // A selected level of 15 or more changes nothing.
        if(nextLevel < 15)
        {
            nextLevel++;
            // Past the last level: world 0, level 14, gives 15, so the level falls back to 14 and
            // world 1 becomes the candidate; the next level moves to 0 only if that world can be
            // entered.
            if(nextLevel>=15)
            {
                nextLevel = 14;
                nextWorld++;

                // From world 2 the candidate is clamped back to 2, which equals SelectedWorldId,
                // so the not-available branch runs and NextLevelId stays 14 in world 2.
                if(nextWorld>=3)
                {
                    nextWorld = 2;
                }

                NextWorldId = nextWorld;
                WorldBase nextWorldData = GetWorldInfo(NextWorldId);

                if(nextWorldData.IsAvailable && NextWorldId != SelectedWorldId)
                {
                    if(nextWorldData.IsLocked)
                    {
                        int totalStars = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString());

                        // A locked world opens once the saved total stars reach its starsToUnlock,
                        // e.g. 20 needed and 25 held; otherwise the next ids stay at the current
                        // world's last level.
                        if(nextWorldData.starsToUnlock <= totalStars)
                        {
                            nextLevel = 0;
                            nextWorldData.IsLocked = false;

                            Debug.Log("Next World Unlocked " + NextWorldId);
                        }
                        else
                        {
                            Debug.Log("Stars Less to unlock World");
                            NextWorldId = SelectedWorldId;
                        }
                    }
                    else
                    {
                        // An already unlocked world still moves the next level to its first level.
                        nextLevel = 0;
                        Debug.Log("World is Already Unlocked");
                    }
                }
                else
                {
                    Debug.Log("World not Available");
                    NextWorldId = SelectedWorldId;
                }
            }

            NextLevelId = nextLevel;

            // The global id is built from the resolved ids, so world 1, level 0, gives 15. The
            // lock key still uses the world stored in KEY_SELECTED_WORLD, not NextWorldId.
            LevelBase nextLevelData = GetLevelInfo(GetLevelId(NextWorldId,NextLevelId));

            if(nextLevelData.IsLocked)
            {
                nextLevelData.IsLocked = false;
                Debug.Log("Next Level Unlocked " + NextLevelId);
            }
            else
            {
                Debug.Log("Next Level Already Unlocked");
            }
        }
    }

    //----------WORLD----------

    // Return all World Info
    public WorldBase[] GetAllWorldInfo()
    {
        return worldAsset.WorldList;
    }

    // Specified World Info
    public WorldBase GetWorldInfo(int _worldId)
    {
        // Linear search by worldId rather than by array position; returns null when no world has
        // the id.
        for (int i = 0; i < worldAsset.WorldList.Length; i++)
        {
            if (worldAsset.WorldList[i].worldId == _worldId)
            {
                return worldAsset.WorldList[i];
            }
        }
        return null;
    }

    //----------WORLD----------

    //----------LEVEL----------

    // Return all Level Info
    public LevelBase[] GetAllLevelInfo()
    {
        return levelAsset.LevelList;
    }

    // Return Current Level Info
    public LevelBase GetCurrentLevelInfo()
    {
        // Matches the global id of the selected world and level, e.g. world 2, level 3, is id 33;
        // returns null when nothing matches.
        for (int i = 0; i < levelAsset.LevelList.Length; i++)
        {
            if (levelAsset.LevelList[i].levelId == GetLevelId(SelectedWorldId,SelectedLevelId))
            {
                return levelAsset.LevelList[i];
            }
        }
        return null;
    }

    // Return Specified Level Info
    public LevelBase GetLevelInfo(int _levelId)
    {
        for (int i = 0; i < levelAsset.LevelList.Length; i++)
        {
            if (levelAsset.LevelList[i].levelId == _levelId)
            {
                return levelAsset.LevelList[i];
            }
        }
        return null;
    }

    // Return level id of Level
    public int GetLevelId(int _worldId,int _levelId)
    {
        // Treats each world as 15 consecutive ids: world 1, level 4, becomes 19, and a level value
        // of 15 or more lands in the next world's range.
        return ((15 * _worldId) + _levelId);
    }

    //----------LEVEL----------

    //----------CAR----------

    // Return all Car Info
    public CarBase[] GetAllCarInfo()
    {
        return carAsset.CarList;
    }

    // Specified Car Info
    public CarBase GetCarInfo(int _carId)
    {
        // Search by carId; returns null when no car has the id.
        for (int i = 0; i < carAsset.CarList.Length; i++)
        {
            if (carAsset.CarList[i].carId == _carId)
            {
                return carAsset.CarList[i];
            }
        }
        return null;
    }

    //----------CAR----------


    // Use this to Reset all Level  
    public void SetupLevelDefault()
    {
        // World Data
        for (int i = 0; i < 3; i++)
        {
            // Expects worlds with ids 0 to 2; Reset is called directly on the lookup result.
            WorldBase worldData = GetWorldInfo(i);
            worldData.Reset();

            // Level Data
            for (int j = 0; j < 15; j++)
            {
                // Missing levels are logged and skipped; each level that is found is reset under
                // the keys of the world stored in KEY_SELECTED_WORLD.
                LevelBase levelData = GetLevelInfo(GetLevelId(i,j));
                if(levelData==null)
                {
                    Debug.Log("Level is NULL "+ i + " "+j);
                }
                else
                {
                    levelData.Reset();
                }
            }
        }

        // Car Data
        for(int i =0;i<10;i++)
        {
            // Cars 0 to 9 are reset, which leaves only car 0 unlocked.
            CarBase carData = GetCarInfo(i);
            carData.Reset();
        }
    }

    // Use this to Setup Player Initial Level
    public void SetupLevelCustom()
    {
        // Click Rush 1  (1)
        worldAsset.WorldList[0].IsAvailable = true;
    }
}
