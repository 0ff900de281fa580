using UnityEngine;

public class GameLoaderController : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 30;
        Invoke("LoadNext",1f);
    }
	
	// To Load Main Menu
    void LoadNext()
    {
        Fader.Instance.FadeAndLoad(EScenes.SCENE_MAINMENU.GetEnumDescription());
    }
}
