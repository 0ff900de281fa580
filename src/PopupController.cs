/*
 * Shows a popup by setting the Animator's "popstate" integer after a configured delay, and hides
 * the rate-us object when world 0, level 0 is selected.
 */
using UnityEngine;

public class PopupController : MonoBehaviour {

	[SerializeField] Animator animatorRef;
	EPopupState _popupState;
	[SerializeField] float delayTime;
	[SerializeField] GameObject rateUs;

	void Start () 
	{
		if (animatorRef == null)
		{
			Debug.Log("Animator is NULL");
		}
		else
		{
			// ShowPopup is scheduled only when an Animator is assigned, because the PopupState
			// setter writes to it.
			Invoke("ShowPopup" , delayTime);
		}
		if (rateUs == null)
		{
			Debug.Log("Obj is NULL");
		}
		else if (LevelManager.Instance.SelectedWorldId == 0 && LevelManager.Instance.SelectedLevelId == 0)
		{
			rateUs.SetActive(false);
		}
	}


	void ShowPopup ()
	{
		PopupState = EPopupState.POPUP_STATE_SHOW;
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
	
}
