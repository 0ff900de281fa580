/*
 * Describes one car: prices, store ids and prefabs come from the car asset, while the lock state
 * is persisted in PlayerPrefsPlus under a key built from carId, e.g. car3isLocked.
 */
using UnityEngine;

[System.Serializable]
public class CarBase
{
    public int carId;
    [SerializeField]
    private bool _isLocked = true;

    public GameObject menuCar;
    public GameObject gameCar;

    public string carName;
    public int priceDollar;
    public int priceGem;
    public string iosProductId;
    public string googleProductId;

    public bool IsLocked
    {
        get
        {
            // Each read reloads the stored value and replaces the serialized default of true.
            string keyLock = "car" + carId + "isLocked";
            _isLocked = PlayerPrefsPlus.Instance.GetBool(keyLock);

            return _isLocked;
        }
        set
        {
            string keyLock = "car" + carId + "isLocked";
            PlayerPrefsPlus.Instance.SetBool(keyLock, value);
            _isLocked = value;
        }
    }

    public void Reset()
    {
        // Car 0 starts unlocked and every other car starts locked.
        if(carId==0)
        {
            IsLocked = false;
        }
        else
        {
            IsLocked = true;
        }
    }
}
