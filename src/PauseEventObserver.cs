/*
 * Reacts to the pause popup finishing its animations. A finished show marks the game paused. A
 * finished hide resets and deactivates the popup, resumes the game, enters the start-counter state
 * and raises PauseResume.
 */
using UnityEngine;

public class PauseEventObserver : MonoBehaviour {

	[SerializeField] PauseController pauseControllerRef;
	
	void Start () 
	{
		if (pauseControllerRef == null)
		{
			Debug.Log("pauseControllerRef is NULL");
			return;
		}
	}
	
	public void PopShowDone ()
	{
		pauseControllerRef.bGamePaused = true;
	}

	public void PopHideDone ()
	{
		pauseControllerRef.PopupState = EPopupState.POPUP_STATE_DEFAULT;
		pauseControllerRef.gameObject.SetActive(false);
		GameManager.Instance.ResumeGame();
		GameManager.Instance.GameState = EGameState.GAME_STATE_STARTCOUNTER;
		EventManager.Instance.ExecuteEvent("PauseResume");
	}

}
