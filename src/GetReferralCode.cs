/*
 * Shows the stored referral code and, while it is empty, checks storage again every second after a
 * two-second delay until a non-empty code appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetReferralCode : MonoBehaviour 
{
	[SerializeField]
	private Text referralCodeText;
	private string refCode=string.Empty;
	// Use this for initialization
	void Start()
	{
		if(referralCodeText==null)
		{
			Debug.Log("Text is NULL");
		}
		else
		{
			refCode=PlayerPrefsPlus.Instance.GetString(EKeys.KEY_REFERRAL_CODE.ToString());
			referralCodeText.text="Referral Code: "+refCode;
		}

		if(string.IsNullOrEmpty(refCode))
		{
			InvokeRepeating( "GetRefcode", 2, 1 ); 
		}
	}
	
	void GetRefcode()
	{
		refCode=PlayerPrefsPlus.Instance.GetString(EKeys.KEY_REFERRAL_CODE.ToString());
		referralCodeText.text="Referral Code: "+refCode;
		
		if(!string.IsNullOrEmpty(refCode))
		{
			// Ends the polling once a code exists; CancelInvoke with no arguments cancels every
			// pending Invoke on this behaviour.
			CancelInvoke();
		}
	}
}
