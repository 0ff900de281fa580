/*
 * Switches the camera between a path animation, an offset follow, a damped follow and a shake by
 * enabling at most one of the three follow or shake behaviours for each state. Start turns those
 * three off, so none of them moves the camera until SetCamera is called. The path callbacks act
 * only while GameManager reports the camera-zoom state. Once the end of the path is reached, pause
 * and resume stop affecting the path.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

	[SerializeField]
	private CameraPathAnimator camZoomPathRef;

	[SerializeField]
	private CamFollowSpline camFollowSplineRef;

	[SerializeField]
	private CamFollow camFollowRef;

	[SerializeField]
	private CamShake camShakeRef;

	private ECamState _camState;

	private bool bReached = false;

	// Use this for initialization
	void Start () {
		if(camZoomPathRef == null) {
			Debug.Log("Obj is NULL");
		}

		if(camFollowSplineRef == null) {
			Debug.Log("Obj is NULL");
		}
		else {
			camFollowSplineRef.enabled = false;
		}
		
		if(camFollowRef == null) {
			Debug.Log("Obj is NULL");
		}
		else {
			camFollowRef.enabled = false;
		}
		
		if(camShakeRef == null) {
			Debug.Log("Obj is NULL");
		}
		else {
			camShakeRef.enabled = false;
		}
	}

	public void SetCamera(ECamState _state) {
		_camState = _state;
		switch(_state) {
			// This is the only state that drives the path animator; the other states leave it
			// untouched. SetCamera assumes all four references are set.
			case ECamState.CAM_STATE_SPLINE_MOVE :
				camFollowSplineRef.enabled = false;
				camFollowRef.enabled = false;
				camShakeRef.enabled = false;
				camZoomPathRef.Play();
			break;

			case ECamState.CAM_STATE_SPLINE_FOLLOW :
				camFollowSplineRef.enabled = true;
				camFollowRef.enabled = false;
				camShakeRef.enabled = false;
			break;

			case ECamState.CAM_STATE_FOLLOW :
				camFollowSplineRef.enabled = false;
				camFollowRef.enabled = true;
				camShakeRef.enabled = false;
			break;

			case ECamState.CAM_STATE_SHAKE :
				camFollowSplineRef.enabled = false;
				camFollowRef.enabled = false;
				camShakeRef.enabled = true;
			break;

			default:
				Debug.Log("** Cam Wrong State **");
			break;
		}
	}

	public void PauseSpline() {
		if(!bReached)
			camZoomPathRef.Pause();
	}

	public void ResumeSpline() {
		if(!bReached)
			camZoomPathRef.Play();
	}

	public ECamState GetCamState() {
		return _camState;
	}

	public void CamSplineStartBankSiren() {
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_CAMERA_ZOOM) {
			// Both events are looked up by name, and a name with no registered listener does
			// nothing.
			EventManager.Instance.ExecuteEvent("PlayBankSiren");			
			EventManager.Instance.ExecuteEvent("RobberRunFromBank");			
		}
	}

	public void CamSplineReached() {
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_CAMERA_ZOOM) {
			bReached = true;
			camZoomPathRef.Stop();
		}
	}
}
