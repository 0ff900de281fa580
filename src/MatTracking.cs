using UnityEngine;

public class MatTracking : MonoBehaviour
{
    static MatTracking _instance;

    [SerializeField]
    string AdvertiserId;
    [SerializeField]
    string ConversionKey;

    void Awake()
    {
        if (Instance == null)
        {
            //If I am the first instance, make me the Singleton
            DontDestroyOnLoad(gameObject);
            Instance = this;
            Init();
        }
        else
        {
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!
            if (Instance != this)
                Destroy(gameObject);
        }
    }

    public static MatTracking Instance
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

    void Init()
    {
        if(AdvertiserId == null || ConversionKey == null)
        {
            Debug.Log("Obj is NULL");
            return;
        }
        MATSDK.MATBinding.Init(AdvertiserId, ConversionKey);
        MATSDK.MATBinding.MeasureSession();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            MATSDK.MATBinding.MeasureSession();
        }
    }
}
