/*
 * Runs a revive offer popup. Each time it is enabled, it picks a random message and, after a
 * delay, shows the popup with buttons for a rewarded video or a gem payment. Once shown, a
 * five-second fill timer drains, and the popup hides if the player makes no choice. Either choice
 * stops the timer and resets the popup to default. Watching plays an ad; paying spends the saved
 * gems and raises ReviveVehicle.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RevivalController : MonoBehaviour {

	public enum ERevBtn
	{
		BTN_WATCHVIDEO,
		BTN_5GEMS
	};
	[SerializeField] Image revivalTimer;
	[SerializeField] Text reviveGem;
	[SerializeField] Text message;
	[SerializeField] Text textGems;
	[SerializeField] Animator animatorRef;
	[SerializeField] float delay;
	[SerializeField] GameObject [] reviveBtn; // 0- watch video , 1- 5 gems 
	[SerializeField] string [] tryMessage; 
	[SerializeField] GameTvEventHandler gameTvEventHandlerRef;
	EPopupState _popupState;
    [HideInInspector]
    public int reviveGemCount;
	GoogleAnalyticsV4 googleAnalyticsRef;

	void Start () 
	{
		if (revivalTimer == null)
		{
			Debug.Log("Timer is NULL");
		}
		if (reviveGem == null || message == null || textGems == null)
		{
			Debug.Log("Obj is NULL");
		}
		else
		{
			SetReviveGemCount(reviveGemCount);
		}
		if (reviveBtn.Length <= 0)
		{
			Debug.Log("Obj is NULL");
		}
		else
		{
			CheckForButtonValidity();
		}
		if (tryMessage.Length <= 0)
		{
			Debug.Log("Obj is NULL");
		}
		if (animatorRef == null)
		{
			Debug.Log("Animator is NULL");
		}
		if (gameTvEventHandlerRef == null)
		{
			Debug.Log("TouchTvHandlerRef is NULL");
		}
		else
		{
			gameTvEventHandlerRef.gameObject.SetActive(false);
		}

		googleAnalyticsRef = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
		if (googleAnalyticsRef == null)
		{
			Debug.Log("GAv4 is NULL");
		}

		EventManager.Instance.RegisterEvent("UpdateStats" , UpdateStats);
	}

	void OnEnable ()
	{
		// OnEnable runs every time the object is enabled, so each appearance gets a freshly picked
		// message.
		message.text = tryMessage[Random.Range(0 , tryMessage.Length)];
		Invoke("ShowScreen" , delay);
	}

	void ShowScreen ()
	{
		// The buttons are checked again here because ad readiness and the gem total can change
		// between appearances.
		CheckForButtonValidity();
		PopupState = EPopupState.POPUP_STATE_SHOW;
	}

	public void UpdateStats ()
	{
		if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU , EGameSfx.SFX_INAPP_BUY);
		}
		int totalGems = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
		textGems.text = totalGems.ToString();
	}

	void CheckForButtonValidity ()
	{
		if (UnityAdController.Instance.isAdReady())
		{
			reviveBtn[(int)ERevBtn.BTN_WATCHVIDEO].SetActive(true);
		}
		else
		{
			reviveBtn[(int)ERevBtn.BTN_WATCHVIDEO].SetActive(false);
		}
		int totalGems = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
		// The gem button shows when the saved total covers the price; for example, 5 gems against
		// a price of 5 shows it and 4 hides it.
		if (totalGems >= reviveGemCount)
		{
			reviveBtn[(int)ERevBtn.BTN_5GEMS].SetActive(true);
		}
		else
		{
			reviveBtn[(int)ERevBtn.BTN_5GEMS].SetActive(false);
		}
	}

	public EPopupState PopupState
	{
		get { return _popupState; }
		set 
		{
			_popupState = value;
			animatorRef.SetInteger("popstate" , (int)_popupState);
		}
	}	

	public void StartRevivalTimer ()
	{
		// Drains the fill from its current amount to 0 linearly over five seconds; the popup is
		// hidden only when the tween completes.
		revivalTimer.DOFillAmount(0f , 5f).SetEase(Ease.Linear)
		.OnComplete( () => 
		             {
			PopupState = EPopupState.POPUP_STATE_HIDE;
		} );
	}

	public void WatchVideoClicked ()
	{
		if (googleAnalyticsRef != null)
		{
			googleAnalyticsRef.LogEvent(new EventHitBuilder().SetEventCategory("Revive Player").SetEventAction("Watch Video Clicked"));
		}
		// Killing the tween stops its OnComplete from running, so the timer does not hide the
		// popup after a choice; the fill is reset to full for the next showing.
		revivalTimer.DOKill();
		revivalTimer.fillAmount = 1f;
		PopupState = EPopupState.POPUP_STATE_DEFAULT;
		UnityAdController.Instance.ShowRewardedAd();
	}

	public void Spend5GemsClicked ()
	{
		int totalGems = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
		// The balance is checked again at click time; for example, 12 gems at a price of 5 leaves
		// 7, which is saved before ReviveVehicle is raised.
		if (totalGems >= reviveGemCount)
		{
			if (googleAnalyticsRef != null)
			{
				googleAnalyticsRef.LogEvent(new EventHitBuilder().SetEventCategory("Revive Player").SetEventAction("Gems Spend Clicked"));
			}
			totalGems -= reviveGemCount;
			if (totalGems < 0)
			{
				totalGems = 0;
			}
			PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GEMS.ToString() , totalGems);
			revivalTimer.DOKill();
			revivalTimer.fillAmount = 1f;
			PopupState = EPopupState.POPUP_STATE_DEFAULT;
			EventManager.Instance.ExecuteEvent("ReviveVehicle");
		}
	}

	public void SetReviveGemCount (int _count)
	{
		reviveGem.text = _count + " Gems";
		textGems.text = PlayerPrefsPlus.Instance.GetString(EKeys.KEY_TOTAL_GEMS.ToString());
	}

	void OnDestroy ()
	{
		EventManager.Instance.UnRegisterEvent("UpdateStats" , UpdateStats);
	}

}
