/*
 * Controls the main menu. MenuSelected pairs a popup value with the object that should get focus
 * for it. MainMenuController opens and closes popups through ActivateScreen, which shows exactly
 * the screenRef entry whose index equals the enum value and hides the rest. It also toggles the
 * left and right scroll menus, sends referral codes to ReferralManager, whose error results come
 * back as EventManager events registered in Start and removed in OnDestroy, and changes scenes
 * through Fader. Escape quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A serializable pair that is set up in the inspector and searched by
/// MenuTvEventHandler.SetSelected to choose which object gets focus for each popup.
/// </summary>
[System.Serializable]
public class MenuSelected
{
    public EMenuPopScreen screenPop;

    public GameObject obj = null;
}

public class MainMenuController : MonoBehaviour {

    /// <summary>
    /// Must match the length of screenRef and the number of enum values that map to screens; the
    /// enum value's integer is used directly as the array index.
    /// </summary>
    private const int SCREEN_COUNT = 5;

    [SerializeField]
    private GameObject[] screenRef = null;

    [SerializeField]
    private InputField referralCodeRef = null;

    [SerializeField]
    private Text referralError = null;

    [SerializeField]
    private Text inviteError = null;


    [SerializeField]
    private MenuLeftScroll leftScrollRef = null;

    [SerializeField]
    private MenuRightScroll rightScrollRef = null;

    [SerializeField]
    private SwitchImage switchMusicRef = null;

    [SerializeField]
    private SwitchImage switchSfxRef = null;

    [SerializeField]
    private MenuTvEventHandler menuTvEventHandlerRef = null;

    [SerializeField]
    private CanvasGroup canvasMainRef = null;

    private GameObject lastSelectedObj = null;

    private GoogleAnalyticsV4 googleAnalyticsRef = null;

    /// <summary>
    /// Holds the popup that is currently shown; write it only through ActivateScreen so the screens
    /// stay in step with it.
    /// </summary>
    private EMenuPopScreen _state = EMenuPopScreen.SCREEN_NONE;

	// Use this for initialization
	void Start () {

        googleAnalyticsRef = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();

        if (googleAnalyticsRef == null)
        {
            Debug.Log("GAv4 is NULL");
        }
        else
        {
            googleAnalyticsRef.LogScreen("Inside Main Menu Scene");
        }

        if (leftScrollRef == null || rightScrollRef == null)
        {
            Debug.Log("Scroll is NULL");
        }

        if (screenRef == null)
        {
            Debug.Log("Len is NULL");
        }

        if (referralCodeRef == null)
        {
            Debug.Log("Text is NULL");
        }

        if (referralError == null || inviteError == null)
        {
            Debug.Log("Text is NULL");
        }
        else
        {
            // Only the referral error starts hidden here; the invite error keeps whatever state
            // the scene gives it until SetInviteErrorMsg runs.
            referralError.gameObject.SetActive(false);
        }

        if (switchMusicRef == null || switchSfxRef == null)
        {
            Debug.Log("Obj is NULL");
        }

        if (menuTvEventHandlerRef == null)
        {
            Debug.Log("Obj is NULL");
        }

        if (canvasMainRef == null)
        {
            Debug.Log("Obj is NULL");
        }

        // These events are raised when the referral request fails, and their handlers put the
        // error text in the apply popup.
        EventManager.Instance.RegisterEvent("AlreadyAppliedReferralCode", AlreadyAppliedReferralCode);
        EventManager.Instance.RegisterEvent("InvalidReferralCode", InvalidReferralCode);

        // Runs 1.5 seconds after Start and is found by name; it asks for referral codes only if
        // the login flag is already set by then.
        Invoke("CheckRefCodeCount", 1.5f);
	}

    private void CheckRefCodeCount()
    {
        if (GameManager.Instance.bLogInSuccess)
        {
            ReferralManager.Instance.GetApplicableReferralCodes();
        }
    }
	
    private EMenuPopScreen ActivateScreen
    {
        get { return _state; }
        set
        {
            _state = value;

            // A value whose integer is outside 0 to 4 hides all five screens, because no index
            // matches it.
            for (int i = 0; i < SCREEN_COUNT; i++)
            {
                if (i == (int)_state)
                {
                    screenRef[i].SetActive(true);
                    
                }
                else
                {
                    screenRef[i].SetActive(false);
                }
            }
        }
    }
	
    /// <summary>
    /// Sets the text and colour of the referral error label and shows or hides it in one call.
    /// </summary>
    private void SetReferralErrorMsg(string _msg, bool _val, Color _color)
    {
        referralError.text = _msg;
        referralError.color = _color;
        referralError.gameObject.SetActive(_val);
    }

    private void SetInviteErrorMsg(string _msg, bool _val)
    {
        inviteError.text = _msg;
        inviteError.gameObject.SetActive(_val);
    }

    public void PlayClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        

        Fader.Instance.FadeAndLoad(Util.GetEnumDescription(EScenes.SCENE_WORLD_SELECTION), false);
    }

    public void SettingsClicked() {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }

        // The menu goes from DEFAULT to SHOW, and from SHOW or HIDE to HIDE. It gets back to
        // DEFAULT only through scrollLeftHideDone, so it can show again.
        if (leftScrollRef.ScrollState == EScroll.SCROLL_DEFAULT)
        {
            leftScrollRef.ScrollState = EScroll.SCROLL_SHOW;
        }
        else
        {
            leftScrollRef.ScrollState = EScroll.SCROLL_HIDE;
        }

	}

    public void ApplyReferralCodeClicked() 
    {

        
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        

        // Clears any old error before the apply popup opens so that it starts empty.
        SetReferralErrorMsg(string.Empty, false, Color.red);
        ActivateScreen = EMenuPopScreen.SCREEN_APPLY;
    
    }

    public void InviteClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        
        if (InternetReachability.Instance.isInternetAvailable())
        {
            ShareDialogController.InviteFriendsClicked();
        }
        else
        {

            SetInviteErrorMsg("No Internet Connection", true);
        }
    }

    public void ApplyClicked()
    {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        
        if (InternetReachability.Instance.isInternetAvailable())
        {
            // An empty field is rejected here without a network call.
            if (string.IsNullOrEmpty(referralCodeRef.text))
            {
                SetReferralErrorMsg("Enter Referral Code", true, Color.red);
            }
            else
            {
                // Clears the error before the request, because failures arrive later through the
                // registered events.
                SetReferralErrorMsg(string.Empty, false, Color.red);
                ReferralManager.Instance.ApplyReferralCode(referralCodeRef.text);
            }

        }
        else
        {
            SetReferralErrorMsg("No Internet Connection", true, Color.red);
        }
    }

    public void ReferralCloseClicked() {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        
        // Closing the apply popup goes back to the refer screen instead of closing every popup.
        ActivateScreen = EMenuPopScreen.SCREEN_REFER;
    }

    public void ClosePopClicked() {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        
        ActivateScreen = EMenuPopScreen.SCREEN_NONE;
    }

    public void AlreadyAppliedReferralCode()
    {
        SetReferralErrorMsg("Referral Code Already Applied", true, Color.red);
    }

    public void InvalidReferralCode()
    {
        SetReferralErrorMsg("Invalid Referral Code", true, Color.red);
    }

   public void ShareClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        
        // Same three-state toggle as SettingsClicked, applied to the right scroll menu.
        if (rightScrollRef.ScrollState == EScroll.SCROLL_DEFAULT)
        {
            rightScrollRef.ScrollState = EScroll.SCROLL_SHOW;
        }
        else
        {
            rightScrollRef.ScrollState = EScroll.SCROLL_HIDE;

        }

    }

    public void InviteFriendsClicked()
    {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        
        // Clears any earlier "No Internet Connection" text before the invite screen opens.
        SetInviteErrorMsg(string.Empty, false);
        ActivateScreen = EMenuPopScreen.SCREEN_INVITE;

    }

    public void ToggleMusic() {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        
        // SwitchImage.SetState is given which setting to switch.
        switchMusicRef.SetState(ESprite.MUSIC);
    }

    public void ToggleSfx() {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        
        switchSfxRef.SetState(ESprite.SFX);
    }

    public void HelpClicked() {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }

        ActivateScreen = EMenuPopScreen.SCREEN_HELP;
    }

    public void CreditsClicked() {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }

        ActivateScreen = EMenuPopScreen.SCREEN_CREDITS;
    }

    public void MoreGamesClicked() {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }

    public void CarSelectionClicked() {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }
        
        Fader.Instance.FadeAndLoad(Util.GetEnumDescription(EScenes.SCENE_CAR_SELECTION), false);
    }

    public void StoreClicked() {

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }


        Fader.Instance.FadeAndLoad(Util.GetEnumDescription(EScenes.SCENE_INAPP), false);
    }

    public void RateusClicked()
    {

        Application.OpenURL("market://details?id=com.example.game");
    }

    public void Update() {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The main menu does not go back to another scene; Escape closes the application.
            Application.Quit();
            return;
        }

    }


    /// <summary>
    /// Removes the two referral handlers so the event manager does not call into a destroyed menu.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.Instance.UnRegisterEvent("AlreadyAppliedReferralCode", AlreadyAppliedReferralCode);
        EventManager.Instance.UnRegisterEvent("InvalidReferralCode", InvalidReferralCode);
    }
}
