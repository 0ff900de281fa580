/*
 * A serializable world entry whose lock state is stored in PlayerPrefsPlus under a key built from
 * worldId. Every read of IsLocked goes back to storage, and the serialized _isLocked field only
 * caches the last value read or written. Reset unlocks world 0 and locks every other world.
 */
using UnityEngine;

[System.Serializable]
public class WorldBase
{
    public int worldId;
    public string worldName;
    public Sprite imageWorld;
    public int starsToUnlock;

    [SerializeField]
    private bool _isAvailable;
    [SerializeField]
    private bool _isLocked = true;

    public bool IsAvailable
    {
        get
        {
            return _isAvailable;
        }
        set
        {
            _isAvailable = value;
        }
    }

    public bool IsLocked
    {
        get
        {
            // For worldId 2, the key is "world2isLocked".
            string keyLock = "world" + worldId + "isLocked";
            _isLocked = PlayerPrefsPlus.Instance.GetBool(keyLock);

            return _isLocked;
        }
        set
        {
            string keyLock = "world" + worldId + "isLocked";
            PlayerPrefsPlus.Instance.SetBool(keyLock, value);
            _isLocked = value;
        }
    }

    public void Reset()
    {
        if(worldId==0)
        {
            IsLocked = false;
        }
        else
        {
            IsLocked = true;
        }
    }
}
