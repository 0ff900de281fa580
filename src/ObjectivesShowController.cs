/*
 * Shows the current level's objectives panel with a time target and strike marks for objectives
 * already met, and moves it through idle, show and hide animator states. ShowObjectives starts the
 * show; after ShowDone is called the panel hides five seconds later, and HideDone puts it back to
 * idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectivesShowController : MonoBehaviour {

	[SerializeField] Animator objectivesAnimatorRef;
	[SerializeField] GameObject [] objectiveStrikes;
	[SerializeField] Text textTimer;
	EObjectives _state;
	string [] stateStr = new string[]{ "Idle" , "Show" , "Hide" };
	LevelBase currLevelInfo;

	void Start () 
	{
		currLevelInfo = LevelManager.Instance.GetCurrentLevelInfo();
		if (currLevelInfo == null)
		{
			Debug.Log("Current Level Info is NULL");
		}

		if (objectivesAnimatorRef == null)
		{
			Debug.Log("Animator is NULL");
		}
		if (textTimer == null)
		{
			Debug.Log("textTimer is NULL");
		}
		else
		{
			textTimer.text = "Beat "+ GameUtils.getFormattedTimeFromSecond(currLevelInfo.TimeRequiredToComplete);
		}
		// With an empty strike array the strike marks are not set up at all.
		if (objectiveStrikes.Length <= 0)
		{
			Debug.Log("Obj is NULL");
			return;
		}
		SetObjectivesToShow();
	}


	EObjectives ObjState
	{
		get { return _state; }
		set 
		{
			_state = value;
			// One bool per state, true only at the index matching the enum value, so stateStr
			// order must match EObjectives.
			for (int i=0; i<stateStr.Length; i++)
			{
				if (i ==(int) _state)
				{
					objectivesAnimatorRef.SetBool(stateStr[i] , true);
				}
				else
				{
					objectivesAnimatorRef.SetBool(stateStr[i] , false);
				}
			}
		}
	}

	void SetObjectivesToShow ()
	{
		// Strike slots are 0 for level completed, 1 for completed in time and 2 for star taken;
		// each is shown when its objective is met and hidden otherwise.
		if (currLevelInfo.LevelCompleted)
		{
			objectiveStrikes[0].SetActive(true);
		}
		else if (!currLevelInfo.LevelCompleted)
		{
			objectiveStrikes[0].SetActive(false);
		}
		if (currLevelInfo.StarTaken)
		{
			objectiveStrikes[2].SetActive(true);
		}
		else if (!currLevelInfo.StarTaken)
		{
			objectiveStrikes[2].SetActive(false);
		}
		if (currLevelInfo.IsLevelCompletedInTime)
		{
			objectiveStrikes[1].SetActive(true);
		}
		else if (!currLevelInfo.IsLevelCompletedInTime)
		{
			objectiveStrikes[1].SetActive(false);
		}
	}

	public void ShowObjectives ()
	{
		ObjState = EObjectives.OBJECTIVES_STATE_SHOW;
	}

	public void ShowDone ()
	{
		// Invoke finds HideObjectives by name, so renaming that method breaks the delayed hide.
		Invoke("HideObjectives" , 5f);
	}

	void HideObjectives ()
	{
		ObjState = EObjectives.OBJECTIVES_STATE_HIDE;
	}

	public void HideDone ()
	{
		ObjState = EObjectives.OBJECTIVES_STATE_IDLE;
	}



}
