/*
 * Runs one level scene: it spawns the selected car and wires it to the camera, path and minimap,
 * then drives the game through GameManager's state from the tutorial or intro camera move to the
 * vehicle run and gameplay. Events registered in Awake (pickups, game over, pause, revive) are
 * routed here and unregistered in OnDestroy. A DOTween slider tween counts down fuel, and pause,
 * resume, pickups and game over all act on that one tweener. A 3-2-1 countdown restarts play after
 * a pause or revive, and flags set when pausing choose which state it returns to. Stars, gems and
 * the level's completion time are written to PlayerPrefsPlus and the level info.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class GameController : MonoBehaviour {

	[SerializeField]
	CameraManager cameraManRef;
	[SerializeField]
	RobberController robberControllerRef;
	[SerializeField]
	Text textCounter;
	[SerializeField]
	GameObject pauseObjectRef;
	[SerializeField]
	GameTvEventHandler gameTvEventHandlerRef;
	[SerializeField]
	Slider fuelSliderRef;
	[SerializeField]
	VehicleController vehicleControllerRef;
	[SerializeField]
	StatsController statsControllerRef;
	[SerializeField]
	GameObject pauseButtonRef;
	[SerializeField]
	ObjectivesShowController objShowControllerRef;
	[SerializeField]
	RevivalController revivalControllerRef;
	[SerializeField]
	Text levelPlaying;
	[SerializeField]
	FuelEffectController fuelEffectControllerRef;

	/// <summary>
	/// Taken from pauseObjectRef in Awake; its bGamePaused flag decides whether StartFuelCounter
	/// resumes the old tweener or makes a new one.
	/// </summary>
	PauseController pauseControllerRef;

	/// <summary>
	/// Indexed by the numeric value of EPopupScreens, so the array order must match the enum order,
	/// and every entry needs a CanvasGroup.
	/// </summary>
	[SerializeField]
	GameObject[] canvasScreen;

	/// <summary>
	/// Particle objects made once in Awake and moved to GameManager's pickup point on each pickup,
	/// instead of spawning one per pickup.
	/// </summary>
	GameObject fuelPickEffect;
	GameObject gemPickEffect;
	GameObject starPickEffect;
	
	/// <summary>
	/// The countdown sequence for the digit now shown; each digit makes a new one, so killing this
	/// field in PauseClicked stops only the running step.
	/// </summary>
	Sequence mySeq;
	/// <summary>
	/// The one fuel tween; StartFuelCounter creates it, and the stop, pause, resume and pickup code
	/// all act on this reference.
	/// </summary>
	Tweener fuelSliderTweenerRef;

	/// <summary>
	/// Set by PauseClicked to record whether play was paused during the camera spline, the vehicle
	/// spline or after a revive; the end of the countdown reads them, clears the first set one and
	/// restores that state.
	/// </summary>
	bool bCamSplineFollow = false;
	bool bVehicleSplineFollow = false;
	bool bReviveVehicle = false;
	/// <summary>
	/// Seconds spent in the gameplay state only; Update adds to it, and CheckLevelCompletedInTime
	/// rounds it.
	/// </summary>
	float currPlayedTime;
	LevelBase currLevelInfo;
	CarBase currCarInfo;
	GameObject currCar;

	GoogleAnalyticsV4 googleAnalyticsRef;

	/// <summary>
	/// Track number picked in VehicleStartFromBank, kept so the countdown after a revive can start
	/// the same music again.
	/// </summary>
	int musicId;

	#region ------------------------------------ For Enum ---------------------------------
	
	/// <summary>
	/// Setting this shows only the canvas whose index equals the new value and makes it
	/// interactable; every other canvas is turned off. A value whose number is outside the array's
	/// range leaves every screen hidden.
	/// </summary>
	public EPopupScreens ScreenState 
	{
		get
		{
			return _popScreens;
		}
		set
		{
			_popScreens = value;
			
			for(int cnt = 0; cnt < canvasScreen.Length; cnt++)
			{
				if(cnt == ((int)_popScreens))
				{
					canvasScreen[cnt].SetActive(true);
					canvasScreen[cnt].GetComponent<CanvasGroup>().interactable = true;
				}
				else
				{
					canvasScreen[cnt].SetActive(false);
					canvasScreen[cnt].GetComponent<CanvasGroup>().interactable = false;
				}
			}
		}
	}
	
	
	EPopupScreens _popScreens;
	
	#endregion
	
	
	/// <summary>
	/// Sets the starting state, spawns the car, checks the serialized references, prepares the UI
	/// and effects, logs the level start and registers all event handlers. A missing reference only
	/// writes a log line, and the methods that use it later will fail.
	/// </summary>
	void Awake()
	{
		//When ever player lands in the game scene, 
		//increment the game played count for showing ads our later.
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString()))
		{
			// Only counted while ads are enabled; CheckToShowAds shows an ad when this count is a
			// multiple of 3.
			GameManager.Instance.gamePlayedCount++;
		}

		//Since its in game scene it is okay to stop the bg music
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
		{
			SoundManager.Instance.StopBackgroundMusic();
		}

		//Starting point of the state for the game 
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_TUTORIAL.ToString()))
		{
			// With the tutorial flag set, play starts paused on the tutorial screen (see the end
			// of Awake) until TutorialCloseClicked moves it to the camera zoom state.
			GameManager.Instance.GameState = EGameState.GAME_STATE_TUTORIAL;
		}
		else
		{
			GameManager.Instance.GameState = EGameState.GAME_STATE_CAMERA_ZOOM;
		}
		
		//Show the Level playing text at game start
		if(levelPlaying == null)
		{
			Debug.Log("Level Playing Text is NULL");
		}
		else
		{
			// Level ids are zero-based, so id 0 shows "Level 1".
			levelPlaying.text = "Level "+(LevelManager.Instance.SelectedLevelId+1);
			// Makes the text fully transparent at once, so ShowLevelPlayingText can fade it in
			// from zero.
			levelPlaying.DOFade(0,0).Play();
			levelPlaying.gameObject.SetActive(false);
		}
		
		if(fuelEffectControllerRef == null)
		{
			Debug.Log("Obj is NULL");
		}
		
		//Check for our selected car (retriving the car from the previously stored data)
		int id = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_CAR.ToString());
		currCarInfo = LevelManager.Instance.GetCarInfo(id);
		if(currCarInfo == null)
		{
			Debug.Log("Current Car Info is NULL");
		}
		else
		{
			// Spawns at the start position; only called when the car info was found, since
			// InitializeCar reads currCarInfo.gameCar.
			InitializeCar(false);
		}
		
		//Check for our current selected level (retriving the level from the previously stored data)
		currLevelInfo = LevelManager.Instance.GetCurrentLevelInfo();
		if(currLevelInfo == null)
		{
			Debug.Log("Current Level Info is NULL");
		}
		
		//==========VALIDATION=============
		if(cameraManRef == null)
		{
			Debug.Log("CameraMan is NULL");
		}
		
		if(robberControllerRef == null)
		{
			Debug.Log("Robber is NULL");
		}
		
		if(textCounter == null)
		{
			Debug.Log("Counter is NULL");
		}
		else
		{
			textCounter.gameObject.SetActive(false);
		}
		
		if(statsControllerRef == null)
		{
			Debug.Log("StatsControllerRef is NULL");
		}
		
		if(pauseObjectRef == null)
		{
			Debug.Log("PauseObject is NULL");
		}
		else
		{
			pauseControllerRef = pauseObjectRef.GetComponent<PauseController>();
		}
		
		if(gameTvEventHandlerRef == null)
		{
			Debug.Log("TouchTvHandlerRef is NULL");
		}
		else
		{
			gameTvEventHandlerRef.gameObject.SetActive(false);
		}
		
		if(pauseButtonRef == null)
		{
			Debug.Log("Obj is NULL");
		}
		else
		{
			pauseButtonRef.SetActive(true);
		}
		
		if(fuelSliderRef == null)
		{
			Debug.Log("FuelSliderRef is NULL");
		}
		else
		{
			// A Slider clamps its value to its range, so this fills the gauge to its max if the
			// max is below 100.
			fuelSliderRef.value = 100.0f;
		}
		
		if(vehicleControllerRef == null)
		{
			Debug.Log("vehicleControllerRef is NULL");
		}
		
		if(objShowControllerRef == null)
		{
			Debug.Log("objShowControllerRef is NULL");
		}
		
		if(revivalControllerRef == null)
		{
			Debug.Log("revivalControllerRef is NULL");
		}

		if(canvasScreen.Length <= 0)
		{
			Debug.Log("Lenght is 0");
		}
		
		fuelPickEffect = Instantiate(Resources.Load("FuelPickUpEffect")) as GameObject;
		if(fuelPickEffect == null)
		{
			Debug.Log("Effect is NULL");
		}
		else
		{
			fuelPickEffect.gameObject.SetActive(false);
		}
		
		gemPickEffect = Instantiate(Resources.Load("FuelPickUpEffect")) as GameObject;
		if(gemPickEffect == null)
		{
			Debug.Log("Effect is NULL");
		}
		else
		{
			gemPickEffect.gameObject.SetActive(false);
		}
		
		starPickEffect = Instantiate(Resources.Load("StarPickUpEffect")) as GameObject;
		if(starPickEffect == null)
		{
			Debug.Log("Effect is NULL");
		}
		else
		{
			starPickEffect.gameObject.SetActive(false);
		}


		//Sending analytics data
		googleAnalyticsRef = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
		if(googleAnalyticsRef == null)
		{
			Debug.Log("GAv4 is NULL");
		}
		else
		{
			// Both ids are zero-based, so world 0, level 2 gives "Level_1_3 Scene"; the same text
			// is sent again on level complete.
			string str = "Level_"+(LevelManager.Instance.SelectedWorldId+1)+"_"+(LevelManager.Instance.SelectedLevelId+1)+" Scene";
			googleAnalyticsRef.LogEvent(new EventHitBuilder().SetEventCategory("Level Started").SetEventAction(str));
		}
		
		currPlayedTime = 0.0f;

		//Register the event for action to occur
		EventManager.Instance.RegisterEvent("VehicleStartFromBank", VehicleStartFromBank);
		
		EventManager.Instance.RegisterEvent("VehicleSplineReached", VehicleSplineReached);
		
		EventManager.Instance.RegisterEvent("GameOverCrashed", GameOverCrashed);
		
		EventManager.Instance.RegisterEvent("GameOverBusted", GameOverBusted);
		
		EventManager.Instance.RegisterEvent("GameOverReachedHideOut", GameOverReachedHideOut);
		
		EventManager.Instance.RegisterEvent("PauseClicked", PauseClicked);
		
		EventManager.Instance.RegisterEvent("PauseResume", PauseResume);

		EventManager.Instance.RegisterEvent("FuelPickup", FuelPickup);
		
		EventManager.Instance.RegisterEvent("StarPickup", StarPickup);

		EventManager.Instance.RegisterEvent("GemPickup", GemPickup);

		EventManager.Instance.RegisterEvent("HideOutDoorOpen", HideOutDoorOpen);

		EventManager.Instance.RegisterEvent("GameOverCrashedShow", GameOverCrashedShow);

		EventManager.Instance.RegisterEvent("GameOverBustedShow", GameOverBustedShow);

		EventManager.Instance.RegisterEvent("GameOverFuelOverShow", GameOverFuelOverShow);

		EventManager.Instance.RegisterEvent("ReviveVehicle", ReviveVehicle);


		
		cameraManRef.SetCamera(ECamState.CAM_STATE_SPLINE_MOVE);

		// Checked after registration so the tutorial pause and screen come last.
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_TUTORIAL)
		{
			GameManager.Instance.PauseGame();
			ScreenState = EPopupScreens.SCREEN_TUTORIAL;
		}
	}

	/// <summary>
	/// Leaves the tutorial for the camera zoom intro and clears the preference so later loads skip
	/// the tutorial.
	/// </summary>
	public void TutorialCloseClicked()
	{
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
		}
		
		GameManager.Instance.GameState = EGameState.GAME_STATE_CAMERA_ZOOM;
		ScreenState = EPopupScreens.SCREEN_NONE;
		GameManager.Instance.ResumeGame();
		PlayerPrefsPlus.Instance.SetBool(EKeys.KEY_SHOW_TUTORIAL.ToString(), false);
	}
	
	/// <summary>
	/// Spawns the car at the tagged start position, or at GameManager's last checkpoint when
	/// reviving, and points the vehicle path, both camera follow scripts and the minimap at the new
	/// car. It overwrites vehicleControllerRef, so every later call goes to the new car. The car
	/// must have a child named "Body" for the follow camera.
	/// </summary>
	void InitializeCar(bool _revive)
	{
		Transform pos = null;
		if(_revive)
		{
			pos = GameManager.Instance.lastCheckPoint;
		}
		else
		{
			pos = GameObject.FindGameObjectWithTag("StartPos").transform;
		}
		currCar = Instantiate(currCarInfo.gameCar, pos.position, pos.rotation) as GameObject;
		vehicleControllerRef = currCar.GetComponent<VehicleController>();
		currCar.GetComponent<SWS.splineMove>().pathContainer = GameObject.FindGameObjectWithTag("VehiclePath").GetComponent<SWS.PathManager>();

		Transform camRef = Camera.main.transform;
		camRef.GetComponent<CamFollow>().target = currCar.transform.FindChild("Body");
		camRef.GetComponent<CamFollowSpline>().target = currCar.transform;

		bl_MiniMap minimap = GameObject.FindGameObjectWithTag("Minimap").GetComponent<bl_MiniMap>();
		minimap.m_Target = currCar;
	}

	#region ------------------------------------ Getting Events ------------------------------------

	/// <summary>
	/// Fades the level text in over 1 s, holds it for 1 s through Invoke, then HideLevelPlayingText
	/// fades it out over 1 s and turns it off.
	/// </summary>
	void ShowLevelPlayingText()
	{
		levelPlaying.gameObject.SetActive(true);
		levelPlaying.DOFade(1, 1).Play().OnComplete(() => 
		                                     {
			                                      Invoke ("HideLevelPlayingText", 1.0f);
												});
	}
	
	void HideLevelPlayingText()
	{
		levelPlaying.DOFade(0, 1).Play().OnComplete(() => 
		                                     {
														levelPlaying.gameObject.SetActive(false);
												});
	}

	void PlayCountSound()
	{
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_COUNTDOWN, 0.2f);
		}
	}
	
	/// <summary>
	/// Does nothing unless the state is already the start-counter state, so a caller must set that
	/// state first (ReviveVehicle does). Each digit grows from scale 0 to 1.5 in 0.3 s while fading
	/// out over 0.85 s, and the fade sets the step length. The 0.85 s delay on the first digit is
	/// matched by the delayed count sound, so "3" appears about 0.85 s in and play resumes after
	/// about 3.4 s.
	/// </summary>
	void Start321Counter()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_STARTCOUNTER)
		{
			float delay = 0.85f;
			ScreenState = EPopupScreens.SCREEN_MAIN;
			textCounter.gameObject.SetActive(true);
			textCounter.transform.localScale = Vector3.zero;
			textCounter.text = "3";
			// White resets alpha to 1, since the last fade of the previous digit left it at 0.
			textCounter.color = Color.white;

			Invoke("PlayCountSound", delay);
			
			mySeq = DOTween.Sequence();
			mySeq.SetDelay(delay);
			mySeq.Append(textCounter.transform.DOScale(new Vector3(1.5f,1.5f,1.5f), 0.3f)).Join(textCounter.DOFade(0,0.85f)).SetEase(Ease.OutSine).OnComplete(() =>
			                                                                                         {
																									Counter3Done();
									 });
		}
	}
	
	/// <summary>
	/// Shows "2" with the same scale and fade, then chains to Counter2Done; the sound is played now
	/// because there is no delay here.
	/// </summary>
	void Counter3Done()//Called once the countdown starts after delay
	{
		mySeq = DOTween.Sequence();
		textCounter.transform.localScale = Vector3.zero;
		textCounter.text = "2";
		textCounter.color = Color.white;
		Invoke("PlayCountSound", 0.0f);
		mySeq.Append(textCounter.transform.DOScale(new Vector3(1.5f,1.5f,1.5f), 0.3f)).Join(textCounter.DOFade(0,0.85f)).SetEase(Ease.OutSine).OnComplete(() => 
		                                                                                                                                               {
																																						Counter2Done();
		});
	}
	
	/// <summary>
	/// Shows "1"; when that step ends, the counter is hidden and the state saved at pause time is
	/// restored.
	/// </summary>
	void Counter2Done()
	{
		mySeq = DOTween.Sequence();
		textCounter.transform.localScale = Vector3.zero;
		textCounter.text = "1";
		textCounter.color = Color.white;
		Invoke("PlayCountSound", 0.0f);
		mySeq.Append(textCounter.transform.DOScale(new Vector3(1.5f,1.5f,1.5f), 0.3f)).Join(textCounter.DOFade(0,0.85f)).SetEase(Ease.OutSine).OnComplete(() => 
		                                                                                                                                               {
		                                                                                                                                                           
																																						textCounter.transform.localScale = Vector3.zero;
																																						textCounter.text = "0";
																																						textCounter.gameObject.SetActive(false);
																																						// GameState is set before ResumeSplineFollow because
																																						// that method chooses what to resume from the
																																						// current state.
																																						if(bCamSplineFollow)
																																						{
			                                                                                                                                                 		bCamSplineFollow = false;
			                                                                                                                                                 		GameManager.Instance.GameState = EGameState.GAME_STATE_CAMERA_ZOOM;
			                                                                                                                                                 		ResumeSplineFollow();
		                                                                                                                                                 		}
		                                                                                                                                                 		else if(bVehicleSplineFollow)
		                                                                                                                                                 		{
			                                                                                                                                                 		bVehicleSplineFollow = false;
			                                                                                                                                                 		GameManager.Instance.GameState = EGameState.GAME_STATE_VEHICLE_MOVE;
				                                                                                                                                					ResumeSplineFollow();
		                                                                                                                                                 		}
		                                                                                                                                                 		else if(bReviveVehicle)
		                                                                                                                                                 		{
			                                                                                                                                                 		bReviveVehicle = false;
			                                                                                                                                                 		ScreenState = EPopupScreens.SCREEN_MAIN;
			                                                                                                                                                         if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
			                                                                                                                                                        	SoundManager.Instance.PlayBackgroundMusic((EGameMusic)musicId);
			                                                                                                                                                 		GameManager.Instance.GameState = EGameState.GAME_STATE_GAMEPLAY;
		                                                                                                                                                 		}
		                                                                                                                                                 		else
		                                                                                                                                                 		{
			                                                                                                                                                 		GameManager.Instance.GameState = EGameState.GAME_STATE_GAMEPLAY;
		                                                                                                                                                 		}
																																						// In every branch the car is set to move and the
																																						// fuel counter restarts or resumes.
																																						vehicleControllerRef.AnimState = EVehicleState.VEHICLE_STATE_MOVE;
																																						StartFuelCounter();
		                                                                                                                                                 if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
		                                                                                                                                                 		SoundManager.Instance.ResumeBackgroundMusic();
	                                                                                            		});
	}
	
	/// <summary>
	/// Starts the vehicle's spline run with a start sound and game music. Random.Range with ints
	/// excludes the upper bound, so musicId is 1 or 2.
	/// </summary>
	void VehicleStartFromBank()
	{
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_VEHICLE, EGameSfx.SFX_VEHICLE_START, 0.4f);
		}

		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
		{
			musicId = UnityEngine.Random.Range(0, 2)+1;
			GameManager.Instance.StartGameMusic((EGameMusic)musicId);
		}
		
		GameManager.Instance.GameState = EGameState.GAME_STATE_VEHICLE_MOVE;
		vehicleControllerRef.FollowSpline();
		cameraManRef.SetCamera(ECamState.CAM_STATE_SPLINE_FOLLOW);
	}
	
	/// <summary>
	/// End of the scripted vehicle path: play proper begins, the camera follows freely, fuel starts
	/// draining, and the objectives and level text are shown.
	/// </summary>
	void VehicleSplineReached()
	{
		ScreenState = EPopupScreens.SCREEN_MAIN;
		GameManager.Instance.GameState = EGameState.GAME_STATE_GAMEPLAY;
		
		cameraManRef.SetCamera(ECamState.CAM_STATE_FOLLOW);
		vehicleControllerRef.AnimState = EVehicleState.VEHICLE_STATE_MOVE;
		
		StartFuelCounter();

		objShowControllerRef.ShowObjectives();
		ShowLevelPlayingText();
	}

	void HideOutDoorOpen()//When the door is opened
	{
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_STAR_HIDEOUT_DOOR);
		}

		// Turns off every popup canvas.
		ScreenState = EPopupScreens.SCREEN_NONE;
	}
	
	/// <summary>
	/// If the pause controller still reports a pause, the existing tweener resumes from where it
	/// stopped. Otherwise a new tween drains the slider from its current value to 0.030 over the
	/// car's fuelConsumption seconds, then forces 0 and calls GameOverFuelOver.
	/// </summary>
	void StartFuelCounter()//Called when vehicle reaches first section of spline (vehicle movement)
	{
		if(pauseControllerRef.bGamePaused)
		{
			pauseControllerRef.bGamePaused = false;
			ResumeFuelCounter();
		}
		else
		{
			fuelSliderTweenerRef = fuelSliderRef.DOValue(0.030f, vehicleControllerRef.fuelConsumption, false).OnComplete(() =>
			                                                                 {
				fuelSliderRef.value = 0.0f;
				                    				fuelSliderRef.DOKill ();
				                    				GameOverFuelOver ();
			});
		}
	}

	/// <summary>
	/// Kills the fuel tween for good. If the gauge is at or under 0.15 with the low-fuel animation
	/// on, the warning loop is stopped and the animation goes back to idle.
	/// </summary>
	void StopFuelCounter()
	{
		fuelSliderTweenerRef.Kill();

		if(fuelSliderRef.value <= 0.15f)
		{
			if(fuelEffectControllerRef.FuelState == EFuel.FUEL_LOW_ANIM)
			{
				if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
				{
					SoundManager.Instance.StopSfxSound(EAudioSource.AUDIO_SOURCE_VEHICLE);
				}
				fuelEffectControllerRef.FuelState = EFuel.FUEL_IDLE_ANIM;
			}
		}
	}

	/// <summary>
	/// Holds the tween so it can go on later; the low-fuel sound is paused rather than stopped, and
	/// the animation set to idle so resuming can switch it back.
	/// </summary>
	void PauseFuelCounter()
	{
		fuelSliderTweenerRef.Pause();

		if(fuelSliderRef.value <= 0.15f)
		{
			if(fuelEffectControllerRef.FuelState == EFuel.FUEL_LOW_ANIM)
			{
				if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
				{
					SoundManager.Instance.PauseSfxSound(EAudioSource.AUDIO_SOURCE_VEHICLE);
				}
				fuelEffectControllerRef.FuelState = EFuel.FUEL_IDLE_ANIM;
			}
		}
	}
	
	/// <summary>
	/// Restarts the held tween and, if the gauge is already at or under 0.15, brings back the
	/// low-fuel loop and animation.
	/// </summary>
	void ResumeFuelCounter()
	{
		fuelSliderTweenerRef.Play();
	
		if(fuelSliderRef.value <= 0.15f)
		{
			if(fuelEffectControllerRef.FuelState == EFuel.FUEL_IDLE_ANIM)
			{
				if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
				{
					SoundManager.Instance.PlaySfxLoop(EAudioSource.AUDIO_SOURCE_VEHICLE, EGameSfx.SFX_LOWFUEL, 0.5f, true);
				}
				fuelEffectControllerRef.FuelState = EFuel.FUEL_LOW_ANIM;
			}
		}
	}

	#endregion
	
	
	#region ------------------------------------ Spline Pause & Resume -----------------------
	
	/// <summary>
	/// Both methods pick by the current state: the camera zoom state drives the camera and robber
	/// splines, the vehicle move state drives the car's spline, and any other state does nothing.
	/// </summary>
	void PauseSplineFollow()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_CAMERA_ZOOM)
		{
			cameraManRef.PauseSpline();
			robberControllerRef.RobberSplinePause();
		}
		else if(GameManager.Instance.GameState == EGameState.GAME_STATE_VEHICLE_MOVE)
		{
			vehicleControllerRef.PauseSpline();
		}
	}
	
	void ResumeSplineFollow()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_CAMERA_ZOOM)
		{
			cameraManRef.ResumeSpline();
			robberControllerRef.RobberSplineResume();
		}
		else if(GameManager.Instance.GameState == EGameState.GAME_STATE_VEHICLE_MOVE)
		{
			vehicleControllerRef.ResumeSpline();
		}
	}
	
	#endregion

	void Update()
	{
		// Escape goes to the menu on the level-complete screen and otherwise tries to pause;
		// PauseClicked ignores states where pausing is not allowed. The return skips the timer for
		// that frame.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(GameManager.Instance.GameState == EGameState.GAME_STATE_LEVELCOMPLETE)
			{
				MenuClicked();
			}
			else
			{
				PauseClicked();
			}
			return;
		}
		
		// Only the gameplay state adds time, so intros, countdowns and pauses do not count toward
		// the level time.
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPLAY)
		{
			currPlayedTime += Time.deltaTime;
		}

		if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPLAY)
		{
			// Starts the low-fuel loop once: the vehicle audio source is free, the gauge is at or
			// under 0.15 and the animation is idle, which is also what Pause and Stop leave
			// behind.
			if(!SoundManager.Instance.isSfxPlaying(EAudioSource.AUDIO_SOURCE_VEHICLE))
			{
				if(fuelSliderRef.value <= 0.15f)
				{
					if(fuelEffectControllerRef.FuelState == EFuel.FUEL_IDLE_ANIM)
					{
						if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
						{
							SoundManager.Instance.PlaySfxLoop(EAudioSource.AUDIO_SOURCE_VEHICLE, EGameSfx.SFX_LOWFUEL, 0.5f, true);
						}
						fuelEffectControllerRef.FuelState = EFuel.FUEL_LOW_ANIM;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Gives the completion star only on the first completion of the level; later runs change
	/// nothing here.
	/// </summary>
	void CheckLevelCompleted()
	{
		if(!currLevelInfo.LevelCompleted)
		{
			currLevelInfo.LevelCompleted = true;
			currLevelInfo.StarAchievedCount++;

			//Increment our total star count
			int totalStars = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString());
			totalStars++;
			PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_STARS.ToString(), totalStars);
		}
	}
	
	/// <summary>
	/// Rounds the run time to two decimals, so 45.678 s is stored as 45.68. Until the level has
	/// been beaten in time, each run records its time, and a run at or under TimeRequiredToComplete
	/// also gives one star. After that, only a strictly faster time replaces the stored one.
	/// </summary>
	void CheckLevelCompletedInTime()
	{
		float currTime = (float)System.Math.Round(currPlayedTime, 2);
		
		if(!currLevelInfo.IsLevelCompletedInTime)
		{
			if(currTime <= currLevelInfo.TimeRequiredToComplete)
			{
				currLevelInfo.TimeTakenToComplete = currTime;
				currLevelInfo.IsLevelCompletedInTime = true;
				currLevelInfo.StarAchievedCount++;
				
				//Increment our total star count
				int totalStars = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString());
				totalStars++;
				PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_STARS.ToString(), totalStars);
				
			}
			else
			{
				currLevelInfo.TimeTakenToComplete = currTime;
			}
		}
		else
		{
			if(currLevelInfo.IsLevelCompletedInTime)
			{
				if(currTime < currLevelInfo.TimeTakenToComplete)
				{
					currLevelInfo.TimeTakenToComplete = currTime;
				}
			}
		}
	}
	
	#region ------------------------------------ Payup Callbacks ---------------------------
	/// <summary>
	/// The effect plays on every pickup, but the star is counted only once per level through
	/// StarTaken.
	/// </summary>
	void StarPickup()
	{
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_STAR_PICKUP);
		}
		
		starPickEffect.SetActive(true);
		starPickEffect.transform.position = GameManager.Instance.pickupPoint.position;
		starPickEffect.GetComponent<ParticleSystem>().Play();
		if(!currLevelInfo.StarTaken)
		{
			currLevelInfo.StarTaken = true;
			currLevelInfo.StarAchievedCount++;
			
			//Increment our total star count
			int totalStars = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString());
			totalStars++;
			PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_STARS.ToString(), totalStars);
		}
	}
	
	/// <summary>
	/// While the level's LevelCompleted flag is false, takes back a picked star from the level and
	/// the total, so a star from an unfinished level is not kept. Also runs from OnDestroy, so
	/// leaving the scene in any way applies the same rule.
	/// </summary>
	void StarTakenBack()//Called at the GameOver calls
	{
		if(!currLevelInfo.LevelCompleted)
		{
			if(currLevelInfo.StarTaken)
			{
				currLevelInfo.StarTaken = false;
				currLevelInfo.StarAchievedCount--;

				//Decrement our total star count
				int totalStars = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString());
				totalStars--;
				PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_STARS.ToString(), totalStars);
			}
		}
	}
	
	/// <summary>
	/// Stops any low-fuel loop and resets the animation, then plays the pickup effect.
	/// </summary>
	void FuelPickup()
	{
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_FUEL_PICKUP);
		}

		//Once the fuel is picked up bump off the sound that is currently being played
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.StopSfxSound(EAudioSource.AUDIO_SOURCE_VEHICLE);
		}
		fuelEffectControllerRef.FuelState = EFuel.FUEL_IDLE_ANIM;
		
		fuelPickEffect.SetActive(true);
		fuelPickEffect.transform.position = GameManager.Instance.pickupPoint.position;
		fuelPickEffect.GetComponent<ParticleSystem>().Play();
		// Restart rewinds the tween to the value it started from and plays it again, so a pickup
		// refills the gauge to that level and the full drain time starts over. A paused or killed
		// tween is left alone.
		if(fuelSliderTweenerRef.IsActive() && fuelSliderTweenerRef.IsPlaying())
		{
			fuelSliderTweenerRef.Restart();
		}
		
	}

	void GemPickup()
	{
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_GEM_PICKUP);
		}
		
		gemPickEffect.SetActive(true);
		gemPickEffect.transform.position = GameManager.Instance.pickupPoint.position;
		gemPickEffect.GetComponent<ParticleSystem>().Play();

		//Increment the gem count by 1 everytime we pick up the gem
		int gemCount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
		gemCount++;
		PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GEMS.ToString(), gemCount);
	}
	
	#endregion
	
	#region ---------------------------------- GameOver Cases ------------------------------
	
	/// <summary>
	/// Acts only from the gameplay state, so repeated crash events after the first are ignored. It
	/// stops the music and fuel, shakes the camera and raises the revive gem price by one. Then it
	/// either offers the revive screen or shows the crash screen 1 s later.
	/// </summary>
	void GameOverCrashed()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPLAY)
		{
			GameManager.Instance.GameState = EGameState.GAME_STATE_CRASHED;
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
			{
				SoundManager.Instance.StopBackgroundMusic();
			}
			
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_CRASHED);
			}
			
			StopFuelCounter ();
			
			cameraManRef.SetCamera(ECamState.CAM_STATE_SHAKE);
			
			//Increment the Revive Gem count
			revivalControllerRef.reviveGemCount++;
			revivalControllerRef.SetReviveGemCount(revivalControllerRef.reviveGemCount);
			
			if(isRevivePossible())
			{
				ScreenState = EPopupScreens.SCREEN_REVIVE;
			}
			else
			{
				// The delayed call checks that the state is still crashed, so a change of state in
				// the meantime keeps the crash screen from showing.
				Invoke("GameOverCrashedShow", 1.0f);
			}
		}

	}

	/// <summary>
	/// Also reachable through the event of the same name; it runs only while the state is crashed,
	/// takes back an uncounted star, shows the crash screen and may show an ad.
	/// </summary>
	void GameOverCrashedShow()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_CRASHED)
		{
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_GAME_LOSE);
			}
			
			StarTakenBack();

			ScreenState = EPopupScreens.SCREEN_CRASHED;

			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString()))
			{
				CheckToShowAds();
			}
		}

	}
	
	/// <summary>
	/// Same flow as GameOverCrashed without the crash sound or camera shake: only from gameplay,
	/// fuel stopped, revive price raised, then the revive screen or the busted screen after 1 s.
	/// </summary>
	void GameOverBusted()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPLAY)
		{
			GameManager.Instance.GameState = EGameState.GAME_STATE_BUSTED;
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
			{
				SoundManager.Instance.StopBackgroundMusic();
			}

			StopFuelCounter();
			
			revivalControllerRef.reviveGemCount++;
			revivalControllerRef.SetReviveGemCount(revivalControllerRef.reviveGemCount);
			
			if(isRevivePossible())
			{
				ScreenState = EPopupScreens.SCREEN_REVIVE;
			}
			else
			{
				Invoke("GameOverBustedShow", 1.0f);
			}
		}

	}

	/// <summary>
	/// Stops every effect sound before the camera click and lose sounds, then takes back an
	/// uncounted star and shows the busted screen.
	/// </summary>
	void GameOverBustedShow()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_BUSTED)
		{
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				SoundManager.Instance.StopAllSfx();
			}
			
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CAMERA_CLICK);
			}

			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_GAME_LOSE);
			}
			
			StarTakenBack();
			ScreenState = EPopupScreens.SCREEN_BUSTED;

			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString()))
			{
				CheckToShowAds();
			}
		}

	}
	
	/// <summary>
	/// Reached when the fuel tween ends; the state check makes it a no-op if a crash or bust
	/// already ended the run.
	/// </summary>
	void GameOverFuelOver()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPLAY)
		{
			GameManager.Instance.GameState = EGameState.GAME_STATE_FUELOVER;
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
			{
				SoundManager.Instance.StopBackgroundMusic();
			}
			
			StopFuelCounter();
			
			revivalControllerRef.reviveGemCount++;
			revivalControllerRef.SetReviveGemCount(revivalControllerRef.reviveGemCount);
			
			if(isRevivePossible())
			{
				ScreenState = EPopupScreens.SCREEN_REVIVE;
			}
			else
			{
				Invoke("GameOverFuelOverShow", 1.0f);
			}
		}

	}

	/// <summary>
	/// Stops every effect sound, including the low-fuel loop, before the lose sound, then takes
	/// back an uncounted star and shows the fuel-over screen.
	/// </summary>
	void GameOverFuelOverShow()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_FUELOVER)
		{
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				SoundManager.Instance.StopAllSfx();
			}
			
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_GAME_LOSE);
			}
			
			StarTakenBack();
			ScreenState = EPopupScreens.SCREEN_FUELOVER;

			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString()))
			{
				CheckToShowAds();
			}
		}

	}
	
	/// <summary>
	/// Has no state check, so it acts whenever the event fires. Fuel stops, the completion star and
	/// time checks run before the result stats are set and the next level is unlocked, and the
	/// completion is logged.
	/// </summary>
	void GameOverReachedHideOut()
	{
		GameManager.Instance.GameState = EGameState.GAME_STATE_LEVELCOMPLETE;
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
		{
			SoundManager.Instance.StopBackgroundMusic();
		}
		
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_GAME_WIN);
		}

		StopFuelCounter();
		
		CheckLevelCompleted();
		CheckLevelCompletedInTime();
		
		ScreenState = EPopupScreens.SCREEN_HIDEOUT;
		statsControllerRef.SetResultStats();
		LevelManager.Instance.UnlockNextLevel();

		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString()))
		{
			CheckToShowAds();
		}

		if(googleAnalyticsRef != null)
		{
			string str = "Level_"+(LevelManager.Instance.SelectedWorldId+1)+"_"+(LevelManager.Instance.SelectedLevelId+1)+" Scene";
			googleAnalyticsRef.LogEvent(new EventHitBuilder().SetEventCategory("Level Complete").SetEventAction(str));
		}
	}
	
	#endregion
	
	#region ------------------------------------ Screen Buttons ------------------------------
	
	/// <summary>
	/// Acts only in states ordered at or before the vehicle move state in EGameState, so the
	/// declared enum order decides where pausing is allowed. The flags and PauseSplineFollow read
	/// the current state, so they must run before the state is overwritten with the paused state.
	/// </summary>
	public void PauseClicked()
	{
		if(GameManager.Instance.GameState <= EGameState.GAME_STATE_VEHICLE_MOVE)
		{
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
			}
			
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
			{
				SoundManager.Instance.PauseBackgroundMusic();
			}
			
			if(GameManager.Instance.GameState == EGameState.GAME_STATE_STARTCOUNTER)
			{
				// Killing the sequence drops its OnComplete, so the countdown cannot finish and
				// resume play while paused.
				mySeq.Kill();
			}
			
			if(GameManager.Instance.GameState == EGameState.GAME_STATE_CAMERA_ZOOM)
			{
				bCamSplineFollow = true;
				PauseSplineFollow();
			}
			
			if(GameManager.Instance.GameState == EGameState.GAME_STATE_VEHICLE_MOVE)
			{
				bVehicleSplineFollow = true;
				PauseSplineFollow();
			}
			vehicleControllerRef.AnimState = EVehicleState.VEHICLE_STATE_IDLE;
			
			GameManager.Instance.GameState = EGameState.GAME_STATE_GAMEPAUSED;
			
			PauseFuelCounter();
			
			pauseObjectRef.SetActive(true);
			pauseControllerRef.PopupState = EPopupState.POPUP_STATE_SHOW;
			
			
			GameManager.Instance.PauseGame();
		}
	}
	
	/// <summary>
	/// Restarts play through the countdown; it does nothing unless the state has been set to the
	/// start-counter state first.
	/// </summary>
	void PauseResume()
	{
		Start321Counter();
	}
	
	/// <summary>
	/// Only asks the pause popup to hide; play restarts later through the PauseResume event and the
	/// countdown.
	/// </summary>
	public void ResumeClicked()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPAUSED)
		{
			pauseControllerRef.PopupState = EPopupState.POPUP_STATE_HIDE;
		}
	}
	
	/// <summary>
	/// Undoes the PauseGame call from PauseClicked before reloading the current scene.
	/// </summary>
	public void RetryClicked()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPAUSED)
		{
			GameManager.Instance.ResumeGame();
		}
		
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
		}
		
		Fader.Instance.FadeAndLoad(GameManager.Instance.CurrentSceneId, true);

	}
	
	public void MenuClicked()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPAUSED)
		{
			GameManager.Instance.ResumeGame();
		}
		
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
		}
		
		Fader.Instance.FadeAndLoad(EScenes.SCENE_MAINMENU.GetEnumDescription(), false);
	}
	
	/// <summary>
	/// Equal next and selected ids mean there is no further level, so the world selection scene
	/// loads. Otherwise the selection moves on and the scene named from zero-based ids loads: world
	/// 0, level 4 gives "Level1_5".
	/// </summary>
	public void NextClicked()
	{
		if(LevelManager.Instance.SelectedWorldId.Equals(LevelManager.Instance.NextWorldId))
		{
			if(LevelManager.Instance.SelectedLevelId.Equals(LevelManager.Instance.NextLevelId))
			{
				Fader.Instance.FadeAndLoad(EScenes.SCENE_WORLD_SELECTION.GetEnumDescription(), false);
			}
			else
			{
				LevelManager.Instance.SelectedWorldId = LevelManager.Instance.NextWorldId;
				LevelManager.Instance.SelectedLevelId = LevelManager.Instance.NextLevelId;
				
				string str = "Level"+(LevelManager.Instance.SelectedWorldId+1)+"_"+(LevelManager.Instance.SelectedLevelId+1);
				
				Fader.Instance.FadeAndLoad(str, true);
			}
		}
		else
		{
			LevelManager.Instance.SelectedWorldId = LevelManager.Instance.NextWorldId;
			LevelManager.Instance.SelectedLevelId = LevelManager.Instance.NextLevelId;
			
			string str = "Level"+(LevelManager.Instance.SelectedWorldId+1)+"_"+(LevelManager.Instance.SelectedLevelId+1);
			
			Fader.Instance.FadeAndLoad(str, true);

		}
	}
	
	/// <summary>
	/// Skips the share call when there is no connection.
	/// </summary>
	public void ShareOnFacebook()
	{
		if(InternetReachability.Instance.isInternetAvailable())
		{
			FacebookManager.Instance.ShareOnFB();
		}
	}
	
	public void RateUsClicked()
	{
		Application.OpenURL("market://details?id=com.example.crazyescape");
	}
	
	/// <summary>
	/// A ready ad always allows a revive. Without one, the stored gem total must be at least the
	/// current price: with a price of 2, 3 gems allow it and 1 gem does not.
	/// </summary>
	public bool isRevivePossible()
	{
		bool possible = false;
		
		int currentGemCount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
		
		if(UnityAdController.Instance.isAdReady())
		{
			possible = true;
		}
		else if(currentGemCount >= revivalControllerRef.reviveGemCount)
		{
			possible = true;
		}
		else
		{
			possible = false;
		}
		
		return possible;
	}
	
	/// <summary>
	/// Replaces the crashed car with a new one at the last checkpoint, refills fuel and runs the
	/// countdown. bReviveVehicle makes the end of the countdown restart the music and return to
	/// gameplay.
	/// </summary>
	void ReviveVehicle()
	{
		bReviveVehicle = true;

		//Re-instantiate the vehicle when it crashes here
		Destroy(currCar);
		InitializeCar(true);

		vehicleControllerRef.transform.position = GameManager.Instance.lastCheckPoint.position;
		vehicleControllerRef.transform.rotation = GameManager.Instance.lastCheckPoint.rotation;
		
		vehicleControllerRef.AnimState = EVehicleState.VEHICLE_STATE_IDLE;
		
		cameraManRef.SetCamera(ECamState.CAM_STATE_FOLLOW);
		
		fuelSliderRef.value = 100.0f;
		
		// Set first because Start321Counter does nothing in any other state.
		GameManager.Instance.GameState = EGameState.GAME_STATE_STARTCOUNTER;
		Start321Counter();
	}
	
	#endregion
	
	#region ------------------------------------ Helper Callbacks ----------------------------
	
	/// <summary>
	/// Shows an ad when the play count is a multiple of 3 and resets it: a count of 3 shows one, 4
	/// does not. A count of 0 also counts as a multiple.
	/// </summary>
	void CheckToShowAds()
	{
		if(GameManager.Instance.gamePlayedCount % 3 == 0)
		{
			GameManager.Instance.gamePlayedCount = 0;
			UnityAdController.Instance.ShowAd();
		}
	}
	
	#endregion

	/// <summary>
	/// Losing focus pauses only in states after the tutorial and up to the vehicle move state, by
	/// EGameState order, so the tutorial and states after vehicle move are not paused here.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		if(focusStatus == false)
		{
			if(GameManager.Instance.GameState > EGameState.GAME_STATE_TUTORIAL && 
			   GameManager.Instance.GameState <= EGameState.GAME_STATE_VEHICLE_MOVE)
				PauseClicked();
		}
	}

	/// <summary>
	/// Takes back an uncounted star when the scene ends, then removes every handler registered in
	/// Awake.
	/// </summary>
	void OnDestroy()
	{	
		StarTakenBack();
		
		EventManager.Instance.UnRegisterEvent("VehicleStartFromBank", VehicleStartFromBank);
		
		EventManager.Instance.UnRegisterEvent("VehicleSplineReached", VehicleSplineReached);
		
		EventManager.Instance.UnRegisterEvent("GameOverCrashed", GameOverCrashed);
		
		EventManager.Instance.UnRegisterEvent("GameOverBusted", GameOverBusted);
		
		EventManager.Instance.UnRegisterEvent("GameOverReachedHideOut", GameOverReachedHideOut);
		
		EventManager.Instance.UnRegisterEvent("PauseClicked", PauseClicked);
		
		EventManager.Instance.UnRegisterEvent("PauseResume", PauseResume);
		
		EventManager.Instance.UnRegisterEvent("FuelPickup", FuelPickup);
		
		EventManager.Instance.UnRegisterEvent("StarPickup", StarPickup);
		
		EventManager.Instance.UnRegisterEvent("GemPickup", GemPickup);
		
		EventManager.Instance.UnRegisterEvent("HideOutDoorOpen", HideOutDoorOpen);
		
		EventManager.Instance.UnRegisterEvent("GameOverCrashedShow", GameOverCrashedShow);
		
		EventManager.Instance.UnRegisterEvent("GameOverBustedShow", GameOverBustedShow);
		
		EventManager.Instance.UnRegisterEvent("GameOverFuelOverShow", GameOverFuelOverShow);
		
		EventManager.Instance.UnRegisterEvent("ReviveVehicle", ReviveVehicle);
	}
}
