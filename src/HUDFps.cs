using UnityEngine;
using UnityEngine.UI;

public class HUDFps : MonoBehaviour 
{
    //Private Static Instance Variable of Self
    private static HUDFps _instance;

    //Variable for FPS Text
    public Text FPSText;

    //Variables for Inner Function Usage only....not for Publics.
    public float updateInterval = 0.5f;
    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval

    //Make Singleton - so that it will not be destroyed when scene is changed.
    void Awake()
    {
        //Check if instance already exists
        if (Instance == null)
        {
            //If not, set instance to this
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
        }
        //If instance already exists and it's not this:
        else if (Instance != this)
            //Destroy this, this enforces our singleton pattern so there can only be one instance of HUDFps.
            Destroy(this.gameObject);
    }

    void Start()
    {
        //Check for Fps Variable
        if (FPSText == null)
        {
            Debug.Log("Text is NULL");
            this.enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    public static HUDFps Instance
    {
        get { return _instance; }
        private set { _instance = value; }
    }


    void Update()
    { 
        // Decrement Left time.
        timeleft -= Time.unscaledDeltaTime;

        //Accumlates Time
        accum += 1.0f / Time.unscaledDeltaTime;

        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // Display two fractional digits (f2 format)
            float fps = accum / frames;
            string format = System.String.Format("Fps: {0:F2}", fps);
            FPSText.text = format;
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
