using UnityEngine;
using System.Collections.Generic;

public class OneSignalNotification : MonoBehaviour
{
    static OneSignalNotification _instance;

    [SerializeField]
    string AppId;
    [SerializeField]
    string ProjectNumber;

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

    public static OneSignalNotification Instance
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
        if (AppId == null || ProjectNumber == null)
        {
            Debug.Log("Obj is NULL");
            return;
        }
        OneSignal.Init(AppId, ProjectNumber, HandleNotification);
    }

    static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {

    }
}
