/*
 * Links the revival popup's animation completions to game flow. A finished show starts the
 * countdown. A finished hide raises the game-over event that matches the current crashed, busted
 * or fuel-over state.
 */
using UnityEngine;

public class RevivalEventObserver : MonoBehaviour {

	[SerializeField] RevivalController revivalControllerRef;
	
	void Start () 
	{
		if (revivalControllerRef == null)
		{
			Debug.Log("revivalControllerRef is NULL");
			return;
		}
	}

	public void PopShowDone ()
	{
		revivalControllerRef.StartRevivalTimer();
	}

	public void PopHideDone()
	{
		// Any other game state raises no event.
		if (GameManager.Instance.GameState == EGameState.GAME_STATE_CRASHED)
		{
			EventManager.Instance.ExecuteEvent("GameOverCrashedShow");
		}
		else if (GameManager.Instance.GameState == EGameState.GAME_STATE_BUSTED)
		{
			EventManager.Instance.ExecuteEvent("GameOverBustedShow");
		}
		else if (GameManager.Instance.GameState == EGameState.GAME_STATE_FUELOVER)
		{
			EventManager.Instance.ExecuteEvent("GameOverFuelOverShow");
		}
	}

}
