using SWS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The level scenes Level1_1..Level1_15, one road for all, and the prefabs that a level loads.
// The car drives out of the bank along VehiclePath to CheckPoint1, then along +Z in three lanes (x -3, 0, 3): fuel and the
// gem lie in the middle lane, the obstacle and the police in the left one, the star in the right one; the hideout's door
// and the hideout close the middle lane, and a car that misses them drives on between the barriers until its tank is empty.
public static class LevelScene
{
	const float ClipLength = 0.5f;

	public static void Register()
	{
		for (int n = 1; n <= 15; n++)
			Host.RegisterScene("Level1_" + n, Level);
		Host.RegisterPrefab("FuelPickUpEffect", () => Effect("FuelPickUpEffect"));
		Host.RegisterPrefab("StarPickUpEffect", () => Effect("StarPickUpEffect"));
	}

	static GameObject Effect(string name)
	{
		GameObject effect = Build.Obj(name);
		effect.AddComponent<ParticleSystem>().duration = 1f;
		effect.AddComponent<AutoDisableParticles>();
		return effect;
	}

	// The game car: a better car holds fuel longer.
	public static GameObject BuildGameCar(int carId)
	{
		GameObject car = Build.Obj("GameCar" + carId);
		car.AddComponent<splineMove>().speed = 8f;
		VehicleController vehicle = car.AddComponent<VehicleController>();
		vehicle.fuelConsumption = 20f + 2f * carId;
		Build.Set(vehicle, "speed", 10f);
		Build.Set(vehicle, "steerSpeed", 4f);
		Build.Set(vehicle, "animatorRef", car.AddComponent<Animator>());
		Build.Trigger(car, new Vector3(2f, 1f, 4f));
		Build.Obj("Body", car.transform);
		Sensor<SensorLeftTrigger>("SensorLeft", car, -1.2f);
		Sensor<SensorRightTrigger>("SensorRight", car, 1.2f);
		return car;
	}

	// A side sensor: touching a barrier, it pushes the car back onto the road.
	static void Sensor<T>(string name, GameObject car, float x) where T : Component
	{
		GameObject sensor = Build.Obj(name, car.transform);
		sensor.transform.localPosition = new Vector3(x, 0f, 0f);
		sensor.AddComponent<T>();
		Build.Trigger(sensor, new Vector3(0.4f, 1f, 1f));
	}

	static GameObject Place(string name, Transform parent, string tag, float x, float z, Vector3 size)
	{
		GameObject go = Build.Obj(name, parent, tag);
		go.transform.position = new Vector3(x, 0f, z);
		Build.Trigger(go, size);
		return go;
	}

	// A popup whose animator's "popstate" show and hide clips end in PopShowDone and PopHideDone.
	static Animator PopState(GameObject popup)
	{
		Animator animator = popup.AddComponent<Animator>();
		animator.AddStateEvent("popstate", (int)EPopupState.POPUP_STATE_SHOW, ClipLength, popup, "PopShowDone");
		animator.AddStateEvent("popstate", (int)EPopupState.POPUP_STATE_HIDE, ClipLength, popup, "PopHideDone");
		return animator;
	}

	// A game over or results screen: a canvas, hidden, with its popup.
	static GameObject ResultScreen(string screen, string title, GameController game)
	{
		GameObject canvas = Build.Canvas("Canvas" + screen);
		canvas.SetActive(false);
		GameObject popup = Build.UI(screen + "Popup", canvas.transform);
		PopupController controller = popup.AddComponent<PopupController>();
		Build.Set(controller, "animatorRef", PopState(popup));
		Build.Set(controller, "delayTime", 0.5f);
		Build.Set(popup.AddComponent<PopupEventObserver>(), "popupControllerRef", controller);
		Build.Text("Text" + screen, popup.transform, title);
		Build.Button("ButtonRetry", popup.transform, game.RetryClicked);
		Build.Button("ButtonMenu", popup.transform, game.MenuClicked);
		Build.Set(controller, "rateUs", Build.Button("ButtonRateUs", popup.transform, game.RateUsClicked).gameObject);
		return popup;
	}

	static void Level()
	{
		GameController game = Build.Obj("GameController").AddComponent<GameController>();
		EventSystem events = Build.Obj("EventSystem").AddComponent<EventSystem>();

		GameObject cam = Build.Obj("Main Camera", null, "MainCamera");
		cam.transform.position = new Vector3(-30f, 25f, -30f);
		cam.AddComponent<Camera>();
		CamFollow follow = cam.AddComponent<CamFollow>();
		CamFollowSpline followSpline = cam.AddComponent<CamFollowSpline>();
		CamShake shake = cam.AddComponent<CamShake>();
		shake.shake = 0.5f;

		CameraManager cameraManager = Build.Obj("CameraManager").AddComponent<CameraManager>();
		CameraPathAnimator zoom = Build.Obj("CamZoomPath").AddComponent<CameraPathAnimator>();
		zoom.animationObject = cam.transform;
		zoom.points = new[] { cam.transform.position, new Vector3(-20f, 12f, -20f), new Vector3(-12f, 6f, -14f) };
		zoom.duration = 3f;
		zoom.AddEvent(0.5f, cameraManager.gameObject, "CamSplineStartBankSiren");
		zoom.AddEvent(1f, cameraManager.gameObject, "CamSplineReached");
		Build.Set(cameraManager, "camZoomPathRef", zoom);
		Build.Set(cameraManager, "camFollowSplineRef", followSpline);
		Build.Set(cameraManager, "camFollowRef", follow);
		Build.Set(cameraManager, "camShakeRef", shake);

		GameObject bank = Build.Obj("Bank");
		bank.transform.position = new Vector3(-12f, 0f, 0f);
		AudioSource siren = bank.AddComponent<AudioSource>();
		siren.clip = Build.Clip("BankSiren", 3f);
		Build.Set(bank.AddComponent<BankManager>(), "bankSirenAudio", siren);

		GameObject robber = Build.Obj("Robber");
		robber.transform.position = new Vector3(-10f, 0f, 0f);
		RobberController robberController = robber.AddComponent<RobberController>();
		CameraPathAnimator run = robber.AddComponent<CameraPathAnimator>();
		run.points = new[] { robber.transform.position, new Vector3(-7f, 0f, 0f) };
		run.duration = 1.5f;
		run.AddEvent(1f, robber, "RobberReachedVehicle");
		Build.Set(robberController, "robberAnimatorRef", robber.AddComponent<Animator>());
		Build.Set(robberController, "robberPathAnimtor", run);

		Build.Obj("StartPos", null, "StartPos").transform.position = new Vector3(-6f, 0f, 0f);
		Transform path = Build.Obj("VehiclePath", null, "VehiclePath").transform;
		Vector3[] waypoints = { new Vector3(-6f, 0f, 6f), new Vector3(0f, 0f, 12f), new Vector3(0f, 0f, 16f) };
		Transform[] points = new Transform[waypoints.Length];
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = Build.Obj("Waypoint" + i, path).transform;
			points[i].position = waypoints[i];
		}
		path.gameObject.AddComponent<PathManager>().waypoints = points;
		Build.Obj("Minimap", null, "Minimap").AddComponent<bl_MiniMap>();

		Transform road = Build.Obj("Road").transform;
		Place("BarrierLeft", road, "Barrier", -7.5f, 220f, new Vector3(1f, 3f, 400f));
		Place("BarrierRight", road, "Barrier", 7.5f, 220f, new Vector3(1f, 3f, 400f));
		Place("CheckPoint1", road, "CheckPoint", 0f, 16f, new Vector3(14f, 3f, 1f));
		Place("Obstacle", road, "Obstacle", -3.5f, 55f, new Vector3(4f, 2f, 1f));
		Place("CheckPoint2", road, "CheckPoint", 0f, 65f, new Vector3(14f, 3f, 1f));
		GameObject police = Place("Police", road, "Police", -3.5f, 95f, new Vector3(4f, 2f, 2f));
		AudioSource policeSiren = police.AddComponent<AudioSource>();
		policeSiren.clip = Build.Clip("PoliceSiren", 2f);
		policeSiren.loop = policeSiren.playOnAwake = true;
		police.AddComponent<PoliceSound>();
		GameObject door = Place("HideOutDoor", road, "HideOutDoor", 0f, 150f, new Vector3(3f, 3f, 1f));
		Animator doorAnimator = door.AddComponent<Animator>();
		doorAnimator.AddStateEvent("Close", 1, ClipLength, door, "DoorCloseDone");
		Build.Set(door.AddComponent<HideOutDoorController>(), "animatorRef", doorAnimator);
		Place("HideOut", road, "HideOut", 0f, 158f, new Vector3(3f, 3f, 2f));
		GameObject pickups = Build.Obj("Pickups", road);
		Place("Fuel", pickups.transform, "Fuel", 0f, 30f, Vector3.one);
		Place("Gem", pickups.transform, "Gem", 0f, 45f, Vector3.one);
		Place("Star", pickups.transform, "Star", 3f, 75f, Vector3.one);
		pickups.SetActive(false);
		Build.Set(Build.Obj("ActiveObjects").AddComponent<ActiveObjects>(), "obj", new[] { pickups });

		GameObject main = Build.Canvas("CanvasMain");
		Slider fuel = Build.UI("SliderFuel", main.transform).AddComponent<Slider>();
		GameObject pauseButton = Build.Button("ButtonPause", main.transform, game.PauseClicked).gameObject;
		Text counter = Build.Text("TextCounter", main.transform);
		Text levelText = Build.Text("TextLevel", main.transform);
		GameObject objectives = Build.UI("Objectives", main.transform);
		Animator objectivesAnimator = objectives.AddComponent<Animator>();
		objectivesAnimator.AddStateEvent("Show", 1, ClipLength, objectives, "ShowDone");
		objectivesAnimator.AddStateEvent("Hide", 1, ClipLength, objectives, "HideDone");
		ObjectivesShowController objectivesController = objectives.AddComponent<ObjectivesShowController>();
		Build.Set(objectivesController, "objectivesAnimatorRef", objectivesAnimator);
		Build.Text("TextReachHideOut", objectives.transform, "Reach the hideout");
		Build.Set(objectivesController, "textTimer", Build.Text("TextTimer", objectives.transform));
		Build.Text("TextTakeStar", objectives.transform, "Take the star");
		Sprite strike = Build.Sprite("Strike");
		Build.Set(objectivesController, "objectiveStrikes", new[] { Build.Image("StrikeComplete", objectives.transform, strike).gameObject,
			Build.Image("StrikeTime", objectives.transform, strike).gameObject, Build.Image("StrikeStar", objectives.transform, strike).gameObject });
		GameObject fuelEffect = Build.UI("FuelEffect", main.transform);
		FuelEffectController fuelEffectController = fuelEffect.AddComponent<FuelEffectController>();
		Build.Set(fuelEffectController, "fuelAnimatorRef", fuelEffect.AddComponent<Animator>());

		// Untagged: Fader's fade runs in scaled time, which the tutorial stops.
		GameObject tutorial = Build.UI("CanvasTutorial", null);
		tutorial.AddComponent<Canvas>();
		tutorial.AddComponent<CanvasGroup>();
		tutorial.SetActive(false);
		Build.Text("TextTutorial", tutorial.transform, "Touch the left or right half of the screen to steer. Pick up fuel, avoid the police, reach the hideout.");
		Build.Button("ButtonTutorialClose", tutorial.transform, game.TutorialCloseClicked);

		GameTvEventHandler tv = Build.Obj("GameTvEventHandler").AddComponent<GameTvEventHandler>();
		Build.Set(tv, "eventSystemRef", events);

		GameObject revive = Build.Canvas("CanvasRevive");
		revive.SetActive(false);
		GameObject revivePopup = Build.UI("RevivePopup", revive.transform);
		RevivalController revival = revivePopup.AddComponent<RevivalController>();
		Build.Set(revival, "animatorRef", PopState(revivePopup));
		Build.Set(revivePopup.AddComponent<RevivalEventObserver>(), "revivalControllerRef", revival);
		Build.Set(revival, "revivalTimer", Build.Image("ImageReviveTimer", revivePopup.transform, Build.Sprite("ReviveTimer")));
		Build.Set(revival, "message", Build.Text("TextMessage", revivePopup.transform));
		Build.Set(revival, "reviveGem", Build.Text("TextReviveGems", revivePopup.transform));
		Build.Set(revival, "textGems", Build.Text("TextGems", revivePopup.transform));
		Build.Set(revival, "delay", 0.5f);
		Build.Set(revival, "reviveBtn", new[] { Build.Button("ButtonWatchVideo", revivePopup.transform, revival.WatchVideoClicked).gameObject,
			Build.Button("ButtonSpendGems", revivePopup.transform, revival.Spend5GemsClicked).gameObject });
		Build.Set(revival, "tryMessage", new[] { "So close!", "Don't give up now!", "One more try?" });
		Build.Set(revival, "gameTvEventHandlerRef", tv);

		GameObject crashed = ResultScreen("Crashed", "Crashed!", game);
		GameObject busted = ResultScreen("Busted", "Busted!", game);
		GameObject fuelOver = ResultScreen("FuelOver", "Out of fuel!", game);
		GameObject results = ResultScreen("HideOut", "Level complete", game);
		Build.Button("ButtonNext", results.transform, game.NextClicked);
		Build.Button("ButtonShare", results.transform, game.ShareOnFacebook);
		StatsController stats = results.AddComponent<StatsController>();
		Build.Set(stats, "levelUnlocked", Build.Text("TextLevelUnlocked", results.transform));
		GameObject complete = Build.Image("ImageLevelComplete", results.transform, Build.Sprite("LevelComplete")).gameObject;
		complete.SetActive(false);
		Build.Set(stats, "levelcompleteImage", complete);
		GameObject stars = Build.UI("Stars", results.transform);
		Build.Set(stars.AddComponent<StarController>(), "animRef", stars.AddComponent<Animator>());
		results.GetComponent<Animator>().AddStateEvent("popstate", (int)EPopupState.POPUP_STATE_SHOW, ClipLength, stars, "SetShowStar");
		Sprite star = Build.Sprite("Star"), tick = Build.Sprite("Tick"), cross = Build.Sprite("Cross");
		Image[] starImages = new Image[3];
		CData[] rows = new CData[3];
		for (int i = 0; i < 3; i++)
		{
			starImages[i] = Build.Image("Star" + (i + 1), stars.transform, star);
			rows[i] = new CData { tick = Build.Image("Tick" + (i + 1), results.transform, tick), cross = Build.Image("Cross" + (i + 1), results.transform, cross) };
			foreach (Image mark in new[] { rows[i].tick, rows[i].cross })
			{
				mark.gameObject.SetActive(false);
				mark.gameObject.AddComponent<Animator>().AddActivationEvent(ClipLength, results, "Tick" + (i + 1) + "AnimDone");
			}
		}
		rows[1].timeTaken = Build.Text("TextTimeTaken", results.transform);
		rows[1].timeRequired = Build.Text("TextTimeRequired", results.transform);
		Build.Set(stats, "imageStar", starImages);
		Build.Set(stats, "resultData", new CResult { levelData = rows });

		GameObject pauseCanvas = Build.UI("CanvasPause", null);
		pauseCanvas.AddComponent<Canvas>();
		GameObject pause = Build.UI("PausePopup", pauseCanvas.transform);
		pause.SetActive(false);
		PauseController pauseController = pause.AddComponent<PauseController>();
		Build.Set(pauseController, "animatorRef", PopState(pause));
		Build.Set(pause.AddComponent<PauseEventObserver>(), "pauseControllerRef", pauseController);
		Build.Text("TextPaused", pause.transform, "Paused");
		GameObject resume = Build.Button("ButtonResume", pause.transform, game.ResumeClicked).gameObject;
		Build.Button("ButtonRetry", pause.transform, game.RetryClicked);
		Build.Button("ButtonMenu", pause.transform, game.MenuClicked);
		Build.Set(tv, "firstSelected", new[] { new FirstSelected { state = EGameState.GAME_STATE_GAMEPAUSED, obj = resume } });

		Build.Set(game, "cameraManRef", cameraManager);
		Build.Set(game, "robberControllerRef", robberController);
		Build.Set(game, "textCounter", counter);
		Build.Set(game, "pauseObjectRef", pause);
		Build.Set(game, "gameTvEventHandlerRef", tv);
		Build.Set(game, "fuelSliderRef", fuel);
		Build.Set(game, "statsControllerRef", stats);
		Build.Set(game, "pauseButtonRef", pauseButton);
		Build.Set(game, "objShowControllerRef", objectivesController);
		Build.Set(game, "revivalControllerRef", revival);
		Build.Set(game, "levelPlaying", levelText);
		Build.Set(game, "fuelEffectControllerRef", fuelEffectController);
		Build.Set(game, "canvasScreen", new[] { main, tutorial, revive, crashed.transform.parent.gameObject, busted.transform.parent.gameObject,
			fuelOver.transform.parent.gameObject, results.transform.parent.gameObject });
	}
}
