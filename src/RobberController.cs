/*
 * Animates the robber running from the bank along a camera path, then hands off to the vehicle.
 * The RobberRunFromBank event sets the running state and plays the path. RobberReachedVehicle
 * stops the path, hides the robber and, one second later, raises VehicleStartFromBank. Both events
 * are registered in Start and removed in OnDestroy.
 */
using UnityEngine;

public class RobberController : MonoBehaviour {

	[SerializeField] Animator robberAnimatorRef;
	[SerializeField] CameraPathAnimator robberPathAnimtor;
	ERobber _state;
	string [] stateStr = new string[]{ "Idle" , "Running" , "Reached" };

	void Start () 
	{
		if (robberPathAnimtor == null)
		{
			Debug.Log("CamPath is NULL");
		}
		if (robberAnimatorRef == null)
		{
			Debug.Log("Animator is NULL");
		}
		else
		{
			RobberState = ERobber.ROBBER_STATE_RUNNING;
		}

		EventManager.Instance.RegisterEvent("RobberRunFromBank" , RobberRunFromBank);
		EventManager.Instance.RegisterEvent("RobberReachedVehicle" , RobberReachedVehicle);
	}

	void RobberRunFromBank ()
	{
		RobberState = ERobber.ROBBER_STATE_RUNNING;
		robberPathAnimtor.Play();
		if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME , EGameSfx.SFX_BANKDOOR_BREAK , 0.5f);
		}
	}

	public void RobberReachedVehicle ()
	{
		if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME , EGameSfx.SFX_CARDOOR);
		}
		RobberState = ERobber.ROBBER_STATE_REACHED;
		robberPathAnimtor.Stop();
		gameObject.SetActive(false);
		// VehicleStart is invoked by name, so renaming it breaks the hand-off to the vehicle.
		Invoke("VehicleStart" , 1f);
	}

	void VehicleStart ()
	{
		EventManager.Instance.ExecuteEvent("VehicleStartFromBank");
	}

	/// <summary>
	/// Public wrapper over AnimState; setting either one updates the Animator bools.
	/// </summary>
	public ERobber RobberState
	{
		get { return AnimState; }
		set { AnimState = value; }
	}

	ERobber AnimState
	{
		get { return _state; }
		set 
		{
			_state = value;
			// Only the bool at the enum value's index is true, so stateStr order must match
			// ERobber.
			for (int i=0; i<stateStr.Length; i++)
			{
				if (i ==(int) _state)
				{
					robberAnimatorRef.SetBool(stateStr[i] , true);
				}
				else
				{
					robberAnimatorRef.SetBool(stateStr[i] , false);
				}
			}
		}
	}

	/// <summary>
	/// Pause and resume act only on the path animator; the Animator state stays as it is.
	/// </summary>
	public void RobberSplinePause ()
	{
		robberPathAnimtor.Pause();
	}

	public void RobberSplineResume ()
	{
		robberPathAnimtor.Play();
	}

	void OnDestroy ()
	{
		EventManager.Instance.UnRegisterEvent("RobberRunFromBank" , RobberRunFromBank);
		EventManager.Instance.UnRegisterEvent("RobberReachedVehicle" , RobberReachedVehicle);
	}

}
