/*
 * Runs the in-app store screen. Start finds the analytics and purchase-manager objects by tag,
 * shows the saved gem total, selects the no-ads button for navigation, fills the price labels and
 * subscribes UpdateStats to the "UpdateStats" event, which OnDestroy removes again. Purchase and
 * restore buttons check connectivity first, then hand the request to the purchase manager; an
 * offline state or an owned product is reported in the message panel instead. A restore makes the
 * main canvas group non-interactive until the manager calls onRestoreDone through a static
 * delegate. Back or Escape fades to the main menu, at most once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InAppController : MonoBehaviour {

    // ------References-----


    [SerializeField]
    private UnityIAPManager iapManagerRef = null;

    [SerializeField]
    private EventSystem eventSysRef = null;

    [SerializeField]
    private Text textGems = null;

    [SerializeField]
    private Text message = null;

    [SerializeField]
    private Text restoreMessage = null;

    [SerializeField]
    private CanvasGroup canvasMainGrp = null;

    [SerializeField]
    private GameObject canvasRestoreMessage = null;

    [SerializeField]
    private GameObject canvasMessage = null;

    [SerializeField]
    private GameObject noAdsSlot = null;

    [SerializeField]
    private GameObject gems1Slot = null;

    [SerializeField]
    private GameObject BackBtn = null;

    [SerializeField]
    private GameObject RestoreBtn = null;

    [SerializeField]
    private GameObject OkBtn = null;

    /// <summary>
    /// Label i receives price i from the manager's price array, so the order of these labels must
    /// match the order of the prices.
    /// </summary>
    [SerializeField]
    private Text[] productCost;

    [SerializeField]
    private GridLayoutGroup gridRef = null;

    //-----------------


    // ----- Variables -----


    private int totalGems = 0;

    private GoogleAnalyticsV4 googleAnalyticsRef = null;

    /// <summary>
    /// Set on the first back request so that repeated Escape presses or clicks do not start a
    /// second fade and scene load.
    /// </summary>
    private bool bGoBack = false;

    private GameObject lastObject = null;

    //---------------------

	private void Start () {

        googleAnalyticsRef = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();

        if (googleAnalyticsRef == null)
        {
            Debug.Log("GAv4 is NULL");
        }
        else
        {
            googleAnalyticsRef.LogScreen("Inside InApp Store Scene");
        }

        // This tag lookup runs after the analytics lookup, so the purchase manager used by every
        // handler below is the one found here.
        iapManagerRef = GameObject.FindGameObjectWithTag("IAPManager").GetComponent<UnityIAPManager>();

        if (iapManagerRef == null)
        {
            Debug.Log("IAP Manager is NULL");
        }

        // The count is read from persistent prefs under the key named after the enum member, so it
        // shows whatever earlier purchases stored.
        totalGems = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());

        if (eventSysRef == null)
        {
            Debug.Log("eventSysRef is NULL");
        }

        if (textGems == null)
        {
            Debug.Log("Obj is NULL");
        }
        else
        {
            textGems.text = totalGems.ToString();
        }

        if (message == null)
        {
            Debug.Log("Obj is NULL");
        }

        if (canvasMainGrp == null)
        {
            Debug.Log("Obj is NULL");
        }

        if (canvasMessage == null)
        {
            Debug.Log("Obj is NULL");
        }

        if (noAdsSlot == null || gems1Slot == null || gridRef == null)
        {
            Debug.Log("Obj is NULL");
        }

        noAdsSlot.SetActive(true);

        // Selecting this child gives keyboard or gamepad navigation a starting focus on the no-ads
        // button.
        GameObject obj = noAdsSlot.transform.FindChild("ButtonNoAds").gameObject;

        eventSysRef.SetSelectedGameObject(obj);

        // Sets 30 units of horizontal gap between the product slots and no vertical gap.
        gridRef.spacing = new Vector2(30f, 0.0f);

        if (canvasRestoreMessage == null)
        {
            Debug.Log("Obj is NULL");
        }

        if (BackBtn == null)
        {
            Debug.Log("Obj is NULL");
        }

        BackBtn.SetActive(true);

        if (RestoreBtn == null)
        {
            Debug.Log("Obj is NULL");
        }

        RestoreBtn.SetActive(true);

        if (OkBtn == null)
        {
            Debug.Log("Obj is NULL");
        }

        if (productCost.Length <= 0)
        {
            Debug.Log("Len is NULL");
        }
        else
        {
            string []tempPrice = iapManagerRef.GetAllProductCost();

            if (tempPrice.Length <= 0)
            {
                Debug.Log("No Price Set");
            }

            // The loop runs to the label count, pairing labels and prices by index; with three
            // labels, prices 0, 1 and 2 fill them in order.
            for (int i = 0; i < productCost.Length; i++)
            {
                productCost[i].text = tempPrice[i];
            }
        }

        // The handler is registered for the whole life of this object and removed in OnDestroy, so
        // the gem counter refreshes whenever the event is raised.
        EventManager.Instance.RegisterEvent("UpdateStats", UpdateStats);
	}

    public void BuyProduct(int _buttonId)
    {

        if (InternetReachability.Instance.isInternetAvailable())
        {
            // Id 0 is checked against KEY_SHOW_ADS: while that flag is true, id 0 can still be
            // bought, so the purchase goes through with a click sound and an analytics entry.
            if (_buttonId.Equals(0) && PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString()))
            {
                if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                {
                    SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
                }

                if (googleAnalyticsRef != null)
                {
                    // Casting the id to EProductId logs the enum member name followed by "
                    // Clicked".
                    string val = (EProductId)_buttonId + " Clicked";
                    googleAnalyticsRef.LogScreen(val);
                }

                iapManagerRef.BuyProduct(_buttonId);

            }
            else if (_buttonId.Equals(0) && !(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString())))
            {
                SetMessage("You Already Own the Product");
            }
            else
            {
                if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                {
                    SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
                }

                iapManagerRef.BuyProduct(_buttonId);
            }
        }
        else
        {
            SetMessage("No Internet Connection");
        }
    }

    /// <summary>
    /// Plays the purchase sound and rereads the total from prefs rather than adding to it, so the
    /// label always matches the stored value.
    /// </summary>
    public void UpdateStats() { 
        

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_INAPP_BUY);
        }


        totalGems = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
        textGems.text = totalGems.ToString();
    }

    public void RestoreClicked()
    {
        if (InternetReachability.Instance.isInternetAvailable())
        {
            // Blocks the store buttons while the restore is running; onRestoreDone turns
            // interaction back on.
            canvasMainGrp.interactable = false;
            // The static callback is assigned before RestorePurchases is called, so it is already
            // in place when the manager reports completion.
            UnityIAPManager.onRestoreDone = onRestoreDone;
            SetRestoreMessage("Restoring Purchases");
            iapManagerRef.RestorePurchases();
        }
        else
        {
            SetMessage("No Internet Connection");
        }
    }

    public void SetMessage(string _message)
    {
        canvasMessage.SetActive(true);
        message.text = _message;
    }

    public void SetRestoreMessage(string _message) {

        canvasRestoreMessage.SetActive(true);
        restoreMessage.text = _message;
    }

    public void onRestoreDone() {
        // Clearing the static delegate first means a later restore result does not call back into
        // this controller.
        UnityIAPManager.onRestoreDone = null;
        SetRestoreMessage("Restore Done");
        // Invoke finds the method by its name string, so renaming HideRestoreMessage would stop
        // the "Restore Done" text from being hidden after 1.5 seconds.
        Invoke("HideRestoreMessage", 1.5f);
        canvasMainGrp.interactable = true;
    }

    public void HideRestoreMessage() {

        canvasRestoreMessage.SetActive(false);
    }

    public void OkClicked() {

        canvasMessage.SetActive(false);
    }

    public void Update() {
      
        // Escape is also what the device back button maps to in Unity, so both lead through the
        // same guarded BackClicked.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackClicked();
            return;
        }

       
    }

    public void BackClicked()
    {
        if (!bGoBack)
        {
            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
            }

            bGoBack = true;
            Fader.Instance.FadeAndLoad(Util.GetEnumDescription(EScenes.SCENE_MAINMENU), false);
        }
    }

    private void OnDestroy()
    {
        EventManager.Instance.UnRegisterEvent("UpdateStats", UpdateStats);
    }
}
