/*
 * Builds the level-select grid. Start reads every level record from LevelManager, adds up their
 * earned stars for the "earned/45" label and creates one prefab button per level under the parent
 * canvas. A locked level gets the locked sprite, no number and a non-interactive button. An
 * unlocked level shows its 1-based number and its earned stars, and its click stores the chosen
 * level id and fades to that level's scene. Back or Escape returns to world selection, at most
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelController : MonoBehaviour {

    /// <summary>
    /// Fifteen buttons are always created and levelBaseList is indexed by button id, so the list
    /// must hold at least 15 records.
    /// </summary>
    private const int LEVEL_COUNT = 15;

    /// <summary>
    /// Equals LEVEL_COUNT times MAX_STARS, 15 × 3.
    /// </summary>
    private const int TOTAL_STARS = 45;

    private const int MAX_STARS = 3;

    /// <summary>
    /// Combined with a 1-based suffix to find the star children "ImageStar1" to "ImageStar3".
    /// </summary>
    private const string STAR_CONST = "ImageStar";

    private const string LEVEL_CONST = "Level";

    [SerializeField]
    private EventSystem eventSystemRef = null;

    [SerializeField]
    private GameObject parentCanvasObject = null;

    [SerializeField]
    private Text starAchievedCount = null;

    [SerializeField]
    private GameObject BackBtn = null;

    private bool bGoBack = false;

    private LevelBase[] levelBaseList = null;

    private int totalStars = 0;

    private GoogleAnalyticsV4 googleAnalyticsRef = null;
  
    private void Start() {

        googleAnalyticsRef = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();

        if (googleAnalyticsRef == null)
        {
            Debug.Log("GAv4 is NULL");
        }
        else
        {
            googleAnalyticsRef.LogScreen("Inside Level Selection Scene");
        }

        levelBaseList = LevelManager.Instance.GetAllLevelInfo();

        if (levelBaseList == null)
        {
            Debug.Log("List is NULL");
        }
        else
        {
            for (int i = 0; i < levelBaseList.Length; i++)
            {
                // Adds each level's earned stars; locked levels count too if their records hold
                // stars.
                totalStars += levelBaseList[i].StarAchievedCount;
            }
        }

        if (starAchievedCount == null)
        {
            Debug.Log("Obj is NULL");
        }
        else
        {
            // For example, 12 stars earned displays as "12/45".
            starAchievedCount.text = totalStars.ToString() + "/" + TOTAL_STARS.ToString();
        }

        if (parentCanvasObject == null)
        {
            Debug.Log("Parent is NULL");

        }
        else
        {
            CreateNewLevels();
        }

        if (eventSystemRef == null)
        {
            Debug.Log("EventSystem is NULL");
        }

        if (BackBtn == null)
        {
            Debug.Log("Obj is NULL");
        }

        BackBtn.SetActive(true);
    }

    private void CreateNewLevels()
    {
        for (int i = 0; i < LEVEL_COUNT; i++)
        {
            CreateButton(i);
        }
    }

    private void CreateButton(int _levelId)
    {
        int tempCount = _levelId+1;

        // Loads the "ButtonLevel" prefab from Resources and instantiates it again for every level.
        GameObject LevelButton = Instantiate(Resources.Load("ButtonLevel")) as GameObject;
        LevelButton.transform.SetParent(parentCanvasObject.transform);
        // SetParent keeps the world transform by default, so local scale is reset to one after
        // parenting under the canvas.
        LevelButton.transform.localScale = Vector3.one;

        Button btn = LevelButton.transform.GetComponent<Button>();

        if (levelBaseList[_levelId].IsLocked)
        {
            btn.transform.FindChild("TextLevelNo").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            btn.transform.FindChild("TextLevelNo").GetComponent<Text>().text = tempCount.ToString();
        }

        // The listener is attached to locked buttons too, but they cannot fire it because they are
        // made non-interactive below.
        AddListner(btn, _levelId);

        if (levelBaseList[_levelId].IsLocked)
        {
            LevelButton.transform.GetComponent<Image>().sprite = levelBaseList[_levelId].imageLocked;
            btn.interactable = false;
        }
        else
        {
            LevelButton.transform.GetComponent<Image>().sprite = levelBaseList[_levelId].imageLevel;
            SetStars(btn, levelBaseList[_levelId].StarAchievedCount, _levelId);
            btn.interactable = true;
        } 
        
    }

    /// <summary>
    /// Turns on all three star images and gives the achieved sprite only to the first _count of
    /// them; for example, 2 stars changes stars 1 and 2, and star 3 keeps the prefab's sprite.
    /// </summary>
    private void SetStars(Button _btn, int _count, int _levelId)
    {
        for (int i = 0; i < MAX_STARS; i++)
        {
            GameObject star = _btn.transform.FindChild(STAR_CONST + (i + 1)).gameObject;
            star.SetActive(true);

            if (i < _count)
            {
                Image img = star.GetComponent<Image>();
                img.sprite = levelBaseList[_levelId].imageStarAchieved;
               
            }
        }
    }

    private void AddListner(Button _btn, int _val)
    {
        // The lambda captures the parameter _val, which is a separate copy for each call, so every
        // button keeps its own level id.
        _btn.onClick.AddListener(() => PlayLevelClicked(_val));
    }

    public void PlayLevelClicked(int _levelId)
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }


        // Must be set before the scene loads so the level scene can read which level was chosen.
        LevelManager.Instance.SelectedLevelId = _levelId;

        // The world and level ids are 0-based and made 1-based here; world 0, level 4 gives
        // "Level1_5".
        string _levelScene = LEVEL_CONST + (LevelManager.Instance.SelectedWorldId+1) + "_" + (_levelId+1) ;

        Fader.Instance.FadeAndLoad(_levelScene, true);
    }

    private void SetSelectedObject(int _index, GameObject _obj)
    {

        // Only index 0, the first level button, becomes the selection.
        if (_index.Equals(0))
        {
            eventSystemRef.SetSelectedGameObject(_obj);
        }
    }

    private void Update() {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackClicked();
            return;
        }
    }

    /// <summary>
    /// bGoBack makes the sound and the fade to world selection happen only on the first request.
    /// </summary>
    public void BackClicked()
    {
        if (!bGoBack)
        {
            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
            }

            bGoBack = true;
            Fader.Instance.FadeAndLoad(Util.GetEnumDescription(EScenes.SCENE_WORLD_SELECTION), false);
        }
    }
}
