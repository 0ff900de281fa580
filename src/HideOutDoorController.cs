/*
 * Drives a door Animator through three exclusive bool parameters, one per door state, and puts it
 * back in the default state when closing finishes.
 */
using UnityEngine;

public class HideOutDoorController : MonoBehaviour {

	[SerializeField] Animator animatorRef;
	EDoor _state;
	internal string [] strState = new string [] {"Default" , "Open" , "Close"};

	void Start () 
	{
		if (animatorRef == null)
		{
			Debug.Log("Animator is NULL");
			return;
		}
		DoorState = EDoor.DOOR_STATE_DEFAULT;
	}

	public EDoor DoorState
	{
		get { return _state; }
		set 
		{
			_state = value;
			// Exactly one bool ends up true: the one whose index equals the enum value, so
			// strState order must match EDoor.
			for (int i=0; i<strState.Length; i++)
			{
				if (i == (int)_state)
				{
					animatorRef.SetBool(strState[i] , true);
				}
				else
				{
					animatorRef.SetBool(strState[i] , false);
				}
			}
		}
	}

	public void DoorCloseDone ()
	{
		DoorState = EDoor.DOOR_STATE_DEFAULT;
	}
	
}
