/*
 * Shows the referral bonus message and adds the bonus to the stored gem total; the popup destroys
 * its own GameObject when OK is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusReceived : MonoBehaviour 
{
	[SerializeField]
	private Text bonusAmount;

	void Start () 
	{
		if(bonusAmount==null)
		{
			Debug.Log("Text is NULL");
		}
	}

	public void SetBonusAmount(int _amount)
	{
		bonusAmount.text="You Received Referral Bonus "+ _amount.ToString()+" Gems";
		// A missing gem key reads as 0, so the first bonus becomes the whole total.
		int totalGems = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
		PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GEMS.ToString(),totalGems+_amount);
	}
	public void BonusOkClicked()
	{
		Destroy (this.gameObject);
	}
}
