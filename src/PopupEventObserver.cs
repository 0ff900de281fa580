/*
 * Handles popup animation completions. A show that finishes in the level-complete state raises
 * SetTickAnim, which starts the result tick sequence; a finished hide deactivates the popup.
 */
using UnityEngine;

public class PopupEventObserver : MonoBehaviour {

	[SerializeField] PopupController popupControllerRef;
	
	void Start () 
	{
		if (popupControllerRef == null)
		{
			Debug.Log("popupControllerRef is NULL");
			return;
		}
	}


	public void PopShowDone()
	{
		Debug.Log("Pop Show");
		if (GameManager.Instance.GameState == EGameState.GAME_STATE_LEVELCOMPLETE)
		{
			EventManager.Instance.ExecuteEvent("SetTickAnim");
		}
	}

	public void PopHideDone()
	{
		popupControllerRef.gameObject.SetActive(false);
	}

}
