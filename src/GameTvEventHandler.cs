/*
 * Picks which UI object the EventSystem selects, either by looking up a game state in a serialized
 * state-to-object table or by taking an object directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class FirstSelected
{
	public EGameState state;
	public GameObject obj;
}

public class GameTvEventHandler : MonoBehaviour {

	[SerializeField] EventSystem eventSystemRef;
	[SerializeField] FirstSelected [] firstSelected;	

	void Start ()
	{
		if (eventSystemRef == null)
		{
			Debug.Log("EventSystem is NULL");
		}
	}

	public void SetFirstSelected (EGameState _state)
	{
		// Every entry whose state matches is selected in turn, so the last match wins; if nothing
		// matches, the current selection stays as it was.
		for (int i=0; i<firstSelected.Length; i++)
		{
			if (firstSelected[i].state == _state)
			{
				eventSystemRef.SetSelectedGameObject(firstSelected[i].obj);
			}
		}

	}
	
	public void SetFirstSelected (GameObject _obj)
	{
		eventSystemRef.SetSelectedGameObject(_obj);
	}


}
