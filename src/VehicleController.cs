/*
 * Moves the player vehicle. While it is in the Move state during gameplay, it drives forward each
 * frame and steers toward the touched screen half. Its trigger contacts become EventManager events
 * for pickups, crashes, arrests and the hideout. It can also run an SWS splineMove path and report
 * when the path ends.
 */
using UnityEngine;
using SWS;

public class VehicleController : MonoBehaviour
{
	public float fuelConsumption;

	[SerializeField]
	float speed;
	[SerializeField]
	float steerSpeed;
	[SerializeField]
	Animator animatorRef;

	EVehicleState _state;
	/// <summary>
	/// These Animator bool names are indexed by EVehicleState. AnimState sets the bool at the
	/// state's index to true and all others to false, so the enum must list Idle before Move.
	/// </summary>
	string[] strState = new string[] {"Idle", "Move"};

	splineMove splineMoveRef;
	HideOutDoorController hideOutDoorRef;

	void Awake()
	{
		splineMoveRef = GetComponent<splineMove>();
		if(splineMoveRef == null)
		{
			Debug.Log("splineMove is NULL");
		}
	}

	void Start()
	{
		if(animatorRef == null)
		{
			Debug.Log("Animator is NULL");
			return;
		}
		AnimState = EVehicleState.VEHICLE_STATE_IDLE;
	}

	public EVehicleState AnimState
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
			for(int i = 0; i < strState.Length; i++)
			{
				if(i == (int)_state)
				{
					animatorRef.SetBool(strState[i], true);
				}
				else
				{
					animatorRef.SetBool(strState[i], false);
				}
			}
		}
	}

	void Update()
	{
		if(AnimState == EVehicleState.VEHICLE_STATE_MOVE && GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPLAY)
		{
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
			Steer();
		}
	}

	void Steer()
	{
		foreach(Touch touch in Input.touches)
		{
			// Each touch steers on its own, so one finger on each half cancels out, and two
			// fingers on one side steer twice as far.
			if(touch.position.x < Screen.width / 2)
			{
				transform.Translate(Vector3.left * steerSpeed * Time.deltaTime);
			}
			else
			{
				transform.Translate(Vector3.right * steerSpeed * Time.deltaTime);
			}
		}
	}

	public void FollowSpline()
	{
		splineMoveRef.StartMove();
		// The listener is added to the last entry of splineMove's events list. Each call adds
		// another listener, so calling FollowSpline twice raises VehicleSplineReached twice.
		splineMoveRef.events[splineMoveRef.events.Count - 1].AddListener(SplineReached);
	}

	public void PauseSpline()
	{
		splineMoveRef.Pause();
	}

	public void ResumeSpline()
	{
		splineMoveRef.Resume();
	}

	void SplineReached()
	{
		EventManager.Instance.ExecuteEvent("VehicleSplineReached");
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Fuel"))
		{
			Pickup(other, "FuelPickup");
		}
		else if(other.CompareTag("Gem"))
		{
			Pickup(other, "GemPickup");
		}
		else if(other.CompareTag("Star"))
		{
			Pickup(other, "StarPickup");
		}
		else if(other.CompareTag("CheckPoint"))
		{
			GameManager.Instance.lastCheckPoint = other.transform;
		}
		else if(other.CompareTag("Obstacle"))
		{
			AnimState = EVehicleState.VEHICLE_STATE_IDLE;
			EventManager.Instance.ExecuteEvent("GameOverCrashed");
		}
		else if(other.CompareTag("Police"))
		{
			AnimState = EVehicleState.VEHICLE_STATE_IDLE;
			EventManager.Instance.ExecuteEvent("GameOverBusted");
		}
		else if(other.CompareTag("HideOutDoor"))
		{
			// The door is remembered so that entering the HideOut trigger later closes this same
			// door.
			hideOutDoorRef = other.GetComponent<HideOutDoorController>();
			if(hideOutDoorRef == null)
			{
				Debug.Log("HideOutDoor is NULL");
				return;
			}
			hideOutDoorRef.DoorState = EDoor.DOOR_STATE_OPEN;
			EventManager.Instance.ExecuteEvent("HideOutDoorOpen");
		}
		else if(other.CompareTag("HideOut"))
		{
			AnimState = EVehicleState.VEHICLE_STATE_IDLE;
			if(hideOutDoorRef != null)
			{
				hideOutDoorRef.DoorState = EDoor.DOOR_STATE_CLOSE;
			}
			EventManager.Instance.ExecuteEvent("GameOverReachedHideOut");
		}
	}

	void Pickup(Collider _other, string _eventName)
	{
		// pickupPoint is set before the event fires, so listeners can read where the pickup was.
		// The pickup is deactivated, not destroyed.
		GameManager.Instance.pickupPoint = _other.transform;
		_other.gameObject.SetActive(false);
		EventManager.Instance.ExecuteEvent(_eventName);
	}
}
