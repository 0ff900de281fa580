using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class WorldController : MonoBehaviour 
{
	[SerializeField]
	private EventSystem eventSysRef;

	[SerializeField]
	private GameObject parentCanvasObject;
	
	[SerializeField]
	private GameObject BackBtn;

	private bool bGoBack;
	private WorldBase[] worldBaseList;
	private GoogleAnalyticsV4 googleAnalyticsRef;

    void Start () 
	{
		googleAnalyticsRef = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
		if(googleAnalyticsRef==null)
			Debug.Log("GAv4 is NULL");
		else
			googleAnalyticsRef.LogScreen("Inside World Selection Scene");
		
		
		worldBaseList = LevelManager.Instance.GetAllWorldInfo ();
		if(worldBaseList==null)
		{
			Debug.Log("List is NULL");
		}
		else
		{
			CheckWorldUnlocked();
		}

		if(parentCanvasObject==null)
		{
			Debug.Log ("Parent is NULL");
		}
		else
		{
			CreateNewWorlds ();
		}

        if (eventSysRef == null)
        {
            Debug.Log("EventSystem is NULL");
        }

        if (BackBtn==null)
		{
			Debug.Log("Obj is NULL");
		}
		
		BackBtn.SetActive (true);
	}
	
	private void CreateNewWorlds()
	{

		for (int i=0;i<3;++i)
		{
			CreateButton(i);
		}
	}
	
	//Create prefab and instantiate it to get the buttons and attach the world names
	private void CreateButton (int _worldId)
	{
		GameObject go = Instantiate(Resources.Load("ButtonWorld")) as GameObject;
		go.transform.SetParent( parentCanvasObject.transform);
		go.transform.localScale=Vector3.one;
		
		Button myButton=go.transform.GetComponent<Button>();
		
		myButton.transform.FindChild("TextWorldName").GetComponent<Text>().text=worldBaseList[_worldId].worldName;
		
		AddListner (myButton, _worldId);
		
		if(worldBaseList[_worldId].IsLocked)
		{
			go.transform.FindChild("ImageBg").transform.GetComponent<Image>().sprite=worldBaseList[_worldId].imageWorld;
			myButton.transform.FindChild("ImageOverlay").gameObject.SetActive(true);
			myButton.interactable=false;
		}
		else
		{
			go.transform.FindChild("ImageBg").transform.GetComponent<Image>().sprite=worldBaseList[_worldId].imageWorld;
			myButton.transform.FindChild("ImageOverlay").gameObject.SetActive(false);
			myButton.interactable=true;
		}
	}
	private void AddListner (Button _btn, int _val)
	{
		_btn.onClick.AddListener (() =>
		                          {
			PlayWorldClicked(_val);
		});
	}
	
	//Check the stars earned currently and update it 
	//Also check if there is a chance to unlock a new world in this update
	//If least amount of stars is met to unlock then unlock it and set locked = false
	private void CheckWorldUnlocked()
	{
		int totalStarsTillNow = PlayerPrefsPlus.Instance.GetInt (EKeys.KEY_TOTAL_STARS.ToString());
		for (int i=0;i<worldBaseList.Length;++i)
		{
			//Only check worlds that are available and still locked
			if(worldBaseList[i].IsAvailable==true && worldBaseList[i].IsLocked==true)
			{
				//Check if total stars earned is greater or equals to the total stars reqd to unlock that level
				if(worldBaseList[i].starsToUnlock <=totalStarsTillNow)
				{
					worldBaseList[i].IsLocked=false;
				}
			}
		}
	}
	
	
	//Load the Selected World Scene
	public void PlayWorldClicked (int _worldId)
	{
		if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
		}
		LevelManager.Instance.SelectedWorldId=_worldId;
		Fader.Instance.FadeAndLoad( EScenes.SCENE_LEVEL_SELECTION.GetEnumDescription());
	}

	public void StoreClicked()
	{
		if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
		}
		Fader.Instance.FadeAndLoad( EScenes.SCENE_INAPP.GetEnumDescription());
	}

    private void SetSelectedObject(int _index, GameObject _obj)
    {
        if (PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString()).Equals(_index))
        {
            eventSysRef.SetSelectedGameObject(_obj);
        }
    }

    void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			BackClicked();
	}
	public void BackClicked()
	{
		if(!bGoBack)
		{
			if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
			}
			bGoBack=true;
			Fader.Instance.FadeAndLoad(EScenes.SCENE_MAINMENU.GetEnumDescription());
		}
	}
}
