/*
 * A singleton that survives scene loads and talks to a referral server keyed by the device's
 * unique identifier. Start logs in only when InternetReachability reports a network, so that
 * singleton must already exist. The code the server returns is saved in PlayerPrefsPlus, where
 * ShareDialogController reads it. Applying a code or collecting referrals either raises an
 * EventManager event or spawns a BonusReceived prefab carrying the bonus amount.
 */
using UnityEngine;
using ReferralBackend;

public class ReferralManager : MonoBehaviour
{
	private static ReferralManager _instance;

	[SerializeField]
	private int applyBonus = 10;

	[SerializeField]
	private int referBonus = 10;

	void Awake()
	{
		if(Instance == null)
		{
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
		}
		else if(Instance != this)
		{
			Destroy(this.gameObject);
		}
	}

	public static ReferralManager Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	void Start()
	{
		if(InternetReachability.Instance.isInternetAvailable())
		{
			LogIn();
		}
	}

	private void LogIn()
	{
		string code = ReferralServer.LogIn(SystemInfo.deviceUniqueIdentifier);
		PlayerPrefsPlus.Instance.SetString(EKeys.KEY_REFERRAL_CODE.ToString(), code);
		GameManager.Instance.bLogInSuccess = true;
		Debug.Log("Referral Log In " + code);
	}

	public void ApplyReferralCode(string _code)
	{
		EApplyResult result = ReferralServer.ApplyCode(SystemInfo.deviceUniqueIdentifier, _code);

		if(result == EApplyResult.INVALID)
		{
			EventManager.Instance.ExecuteEvent("InvalidReferralCode");
		}
		else if(result == EApplyResult.ALREADY_APPLIED)
		{
			EventManager.Instance.ExecuteEvent("AlreadyAppliedReferralCode");
		}
		else
		{
			GiveBonus(applyBonus);
		}
	}

	public void GetApplicableReferralCodes()
	{
		GameManager.Instance.ReferralCount = ReferralServer.CollectReferrals(SystemInfo.deviceUniqueIdentifier);

		if(GameManager.Instance.ReferralCount > 0)
		{
			// The bonus scales with the count: with referBonus 10 and 3 referrals, a bonus of 30
			// is given.
			GiveBonus(referBonus * GameManager.Instance.ReferralCount);
		}
	}

	private void GiveBonus(int _amount)
	{
		GameObject go = Instantiate(Resources.Load("BonusReceived")) as GameObject;
		if(go == null)
		{
			Debug.Log("Bonus is NULL");
			return;
		}
		go.GetComponent<BonusReceived>().SetBonusAmount(_amount);
	}
}
