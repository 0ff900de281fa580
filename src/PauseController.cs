/*
 * Holds the pause popup's state, copied into the Animator's "popstate" integer, and a paused flag
 * that other code sets once the popup has fully shown.
 */
using UnityEngine;

public class PauseController : MonoBehaviour {

	[SerializeField] Animator animatorRef;
	EPopupState _popupState;
	[HideInInspector] public bool bGamePaused;

	void Start () 
	{
		if (animatorRef == null)
		{
			Debug.Log("Animator is NULL");
			return;
		}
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
