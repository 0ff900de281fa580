/*
 * Each test loads a level through the game's own menu and fade code, then moves game time forward
 * in short waits and checks the car, the pickups and the screens that each state brings up. Level
 * starts the game in this test's device folder, waits for the main menu, marks the tutorial as
 * seen and fades into the level's scene. Until then polls the game state between tenth-of-a-second
 * waits. The helpers read the game through its singletons and through scene objects found by name
 * in the host's hierarchy, so a renamed object breaks them at once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A level played through the player's commands from its start to every end. The road (player/LevelScene.cs): gameplay
// starts at z 16 in the middle lane at 10 units a second; fuel, then the gem in the middle lane; the obstacle, then the
// police in the left lane; the star in the right lane; the hideout closes the middle lane.
public class LevelTests : GameTest
{
	static EGameState State { get { return GameManager.Instance.GameState; } }
	static PlayerPrefsPlus Prefs { get { return PlayerPrefsPlus.Instance; } }
	static LevelBase Info { get { return LevelManager.Instance.GetCurrentLevelInfo(); } }
	static int Stars { get { return Prefs.GetInt(EKeys.KEY_TOTAL_STARS.ToString()); } }
	static int Gems { get { return Prefs.GetInt(EKeys.KEY_TOTAL_GEMS.ToString()); } }
	/// <summary>
	/// First throws when no object has the name; when several do, it returns the first one that
	/// Host.Hierarchy yields.
	/// </summary>
	static GameObject Obj(string name) { return Host.Hierarchy().First(g => g.name == name); }
	static Transform Car { get { return Obj("GameCar0(Clone)").transform; } }
	/// <summary>
	/// Read from the HUD slider, so the value is what the player sees, kept inside the slider's
	/// minValue..maxValue.
	/// </summary>
	static float Fuel { get { return Obj("SliderFuel").GetComponent<Slider>().value; } }

	// Where the pickup effect of that name plays now.
	static float Effect(string name)
	{
		// Single requires exactly one active, playing effect of that name, so it throws on none or
		// on two live copies; the z it returns is compared with the pickup positions on the road.
		return Host.Hierarchy().Single(g => g.name == name && g.activeSelf && g.GetComponent<ParticleSystem>().isPlaying).transform.position.z;
	}

	// Level n loaded from the main menu as the level selection loads it, for a player who has seen the tutorial.
	string Level(int level = 0)
	{
		Start();
		Do("wait 3");
		// Cleared before the scene loads, so the level skips the tutorial that
		// TutorialHoldsANewPlayersFirstLevelUntilClosed covers.
		Prefs.SetBool(EKeys.KEY_SHOW_TUTORIAL.ToString(), false);
		LevelManager.Instance.SelectedLevelId = level;
		// Scene names count from 1 and level ids from 0: level 0 loads Level1_1 and level 14 loads
		// Level1_15.
		Fader.Instance.FadeAndLoad("Level1_" + (level + 1), true);
		// Five seconds cover the fade and the load; the returned text holds whatever was printed
		// meanwhile, such as the scene line.
		return Do("wait 5");
	}

	// Frames until the state comes: the intro's end, a game over, the hideout.
	string Until(EGameState state)
	{
		string s = string.Empty;
		// At most 900 steps of 0.1 s, 90 seconds of game time. Each step's output is kept so that
		// a caller can look for lines printed while waiting, such as the level-complete message.
		for (int i = 0; i < 900 && State != state; i++)
			s += Do("wait 0.1");
		// If the cap runs out, the test fails here instead of running its next assertions on the
		// wrong state.
		Assert.Equal(state, State);
		return s;
	}

	// From the start of gameplay: steer right for the star and back to the middle lane.
	const string Wait4 = "wait 4", HoldRight = "hold right 1", HoldLeft = "hold left 1";

	[Fact]
	public void TutorialHoldsANewPlayersFirstLevelUntilClosed()
	{
		Start();
		// The new player's path: Play to the worlds, the first world to its levels, the first
		// level, then ten seconds for the fade, the loading screen and the level scene.
		string s = Do("wait 3", "tap ButtonPlay", "wait 1.5", "tap ButtonWorld(Clone)", "wait 1.5", "tap ButtonLevel(Clone)", "wait 5", "wait 5", "show");
		Assert.Equal(EGameState.GAME_STATE_TUTORIAL, State);
		Assert.Contains("button ButtonTutorialClose", s);
		// The camera holds its intro start position while the tutorial is up; closing the tutorial
		// starts the zoom, so the position has changed a second later.
		Assert.Equal(new Vector3(-30f, 25f, -30f), Camera.main.transform.position);

		Do("tap ButtonTutorialClose", "wait 1");
		Assert.Equal(EGameState.GAME_STATE_CAMERA_ZOOM, State);
		Assert.NotEqual(new Vector3(-30f, 25f, -30f), Camera.main.transform.position);
		Assert.False(Prefs.GetBool(EKeys.KEY_SHOW_TUTORIAL.ToString()));
		NoErrors();
	}

	[Fact]
	public void IntroZoomsSoundsTheSirenRunsTheRobberToTheCarAndDrivesOut()
	{
		Level();
		Vector3 from = Camera.main.transform.position;
		// At 1.5 s the zoom is under way, the bank's siren plays and the robber runs. By 3 s he
		// has reached the car and is hidden, and by 4 s the car is driving out past z 0.
		Do("wait 1.5");
		Assert.NotEqual(from, Camera.main.transform.position);
		Assert.True(Obj("Bank").GetComponent<AudioSource>().isPlaying);
		Assert.True(Obj("Robber").GetComponent<Animator>().GetBool("Running"));

		Do("wait 1.5");
		Assert.False(Obj("Robber").activeSelf);
		Do("wait 1");
		Assert.Equal(EGameState.GAME_STATE_VEHICLE_MOVE, State);
		Assert.True(Car.position.z > 0f);

		// 1.5 s of gameplay at 10 units a second puts the car at 16 + 15 = 31, inside 30..33,
		// still in the middle lane at x 0.
		string s = Until(EGameState.GAME_STATE_GAMEPLAY) + Do("wait 1.5", "show");
		Assert.Equal(0f, Car.position.x);
		Assert.InRange(Car.position.z, 30f, 33f);
		Assert.Contains("text TextLevel: Level 1", s);
		Assert.Contains("text TextTimer: Beat ", s);
		Assert.True(Obj("Objectives").GetComponent<Animator>().GetBool("Show"));
		// The level title and the timer goal show first; six seconds later the title is gone and
		// the objectives panel is idle.
		s = Do("wait 6", "show");
		Assert.DoesNotContain("TextLevel", s);
		Assert.True(Obj("Objectives").GetComponent<Animator>().GetBool("Idle"));
		NoErrors();
	}

	[Fact]
	public void SteeringMovesTheCarBarriersPushItBackAndTheCameraFollows()
	{
		Level();
		Until(EGameState.GAME_STATE_GAMEPLAY);
		// Half a second of right steering gives about x 2, so about 4 units a second. Three
		// seconds left would then reach about 2 - 12 = -10, so stopping between -5.8 and -5.3
		// shows the barrier holding the car back.
		Do("hold right 0.5");
		Assert.InRange(Car.position.x, 1.5f, 2.5f);
		Do("hold left 3");
		Assert.InRange(Car.position.x, -5.8f, -5.3f);
		Transform cam = Camera.main.transform;
		// The camera tracks the car's x within half a unit and stays about 10 units behind it.
		Assert.InRange(cam.position.x, Car.position.x - 0.5f, Car.position.x + 0.5f);
		Assert.InRange(cam.position.z, Car.position.z - 10.5f, Car.position.z - 9.5f);
		NoErrors();
	}

	[Fact]
	public void FuelRefillsTheGemIsSavedAndTheStarCountsOnceEachWithItsEffect()
	{
		Level();
		Until(EGameState.GAME_STATE_GAMEPLAY);
		// At 1 s (z 26) the fuel has already drained a little. By 1.3 s the car has reached the
		// can at z 30, refilled above 0.95, hidden the can and played the effect there.
		Do("wait 1");
		Assert.True(Fuel < 0.99f);
		Do("wait 0.3");
		Assert.True(Fuel > 0.95f);
		Assert.False(Obj("Fuel").activeSelf);
		Assert.Equal(30f, Effect("FuelPickUpEffect(Clone)"));
		// At 2.8 s (z 44) the gem is saved at once. The same fuel pickup effect now plays at z 45,
		// and only one copy of it is live.
		Do("wait 1.5");
		Assert.Equal(1, Gems);
		Assert.Equal(45f, Effect("FuelPickUpEffect(Clone)"));

		// 1.2 s more brings gameplay to 4 s (z 56); one second of holding right and one of waiting
		// take the car to z 76, past the star at 75 in the right lane, and the star counts as 1.
		Do("wait 1.2", HoldRight, "wait 1");
		Assert.True(Info.StarTaken);
		Assert.Equal(1, Stars);
		Assert.Equal(75f, Effect("StarPickUpEffect(Clone)"));
		// Back in the middle lane nothing blocks the hideout, and completing the level takes the
		// total from 1 star to 3.
		Do(HoldLeft);
		Until(EGameState.GAME_STATE_LEVELCOMPLETE);
		Assert.Equal(3, Stars);

		// A retry drives the same route: the star already taken stays hidden, and neither the
		// total nor the level's count of 3 grows.
		Do("wait 3", "tap ButtonRetry", "wait 5");
		Until(EGameState.GAME_STATE_GAMEPLAY);
		Do(Wait4, HoldRight, "wait 1");
		Assert.False(Obj("Star").activeSelf);
		Assert.Equal(3, Stars);
		Assert.Equal(3, Info.StarAchievedCount);
		NoErrors();
	}

	[Fact]
	public void FuelDrainsOverTheCarsConsumptionWarnsWhenLowAndAnEmptyTankEndsTheRun()
	{
		Level();
		Until(EGameState.GAME_STATE_GAMEPLAY);
		// Ten seconds of gameplay in the right lane leave the tank between 0.2 and 0.35, with no
		// warning yet. Four more seconds bring it to 0.15 or less, where the warning animation and
		// the vehicle sound are on.
		Do(HoldRight, "wait 9");
		Assert.InRange(Fuel, 0.2f, 0.35f);
		Assert.False(Obj("FuelEffect").GetComponent<Animator>().GetBool("Show"));
		Do("wait 4");
		Assert.True(Fuel <= 0.15f);
		Assert.True(Obj("FuelEffect").GetComponent<Animator>().GetBool("Show"));
		Assert.True(SoundManager.Instance.isSfxPlaying(EAudioSource.AUDIO_SOURCE_VEHICLE));

		// The network is off so that the fuel-over screen offers no video. The empty tank stops
		// the car between z 210 and 220, roughly 19.4 to 20.4 s of gameplay at 10 units a second.
		Do("net off");
		Until(EGameState.GAME_STATE_FUELOVER);
		Assert.InRange(Car.position.z, 210f, 220f);
		string s = Do("wait 2", "show");
		Assert.Contains("text TextFuelOver: Out of fuel!", s);
		Assert.DoesNotContain("ButtonWatchVideo", s);
		Assert.False(Info.StarTaken);
		Assert.Equal(0, Stars);
		NoErrors();
	}

	[Fact]
	public void PauseButtonBackKeyAndLostFocusPauseResumeCountsDownAndRetryOrMenuLeave()
	{
		Level();
		Until(EGameState.GAME_STATE_GAMEPLAY);
		// Snapshot taken before pausing: while paused, the car must not move (to one decimal) and
		// the fuel must not drain (to two).
		float z = Car.position.z, fuel = Fuel;
		string s = Do("tap ButtonPause", "wait 1", "show");
		Assert.Equal(EGameState.GAME_STATE_GAMEPAUSED, State);
		Assert.Contains("button ButtonResume", s);
		Assert.Equal(z, Car.position.z, 1);
		Assert.Equal(fuel, Fuel, 2);

		// The digits 3, 2 and 1 are caught across shows taken about 1 s, 2.5 s and 3.3 s after
		// Resume; after that, gameplay resumes and both the position and the fuel move on.
		s = Do("tap ButtonResume", "wait 1", "show") + Do("wait 1.5", "show") + Do("wait 0.8", "show");
		Assert.Contains("text TextCounter: 3", s);
		Assert.Contains("text TextCounter: 2", s);
		Assert.Contains("text TextCounter: 1", s);
		Until(EGameState.GAME_STATE_GAMEPLAY);
		Do("wait 0.5");
		Assert.True(Car.position.z > z + 2f);
		Assert.True(Fuel < fuel);

		// All three ways in reach the pause state: the back key here, the button above, and a lost
		// focus once focus returns.
		Do("key escape", "wait 0.5");
		Assert.Equal(EGameState.GAME_STATE_GAMEPAUSED, State);
		Do("tap ButtonResume");
		Until(EGameState.GAME_STATE_GAMEPLAY);
		Do("focus off", "wait 0.5", "focus on");
		Assert.Equal(EGameState.GAME_STATE_GAMEPAUSED, State);

		// Retry reloads Level1_1 at its intro zoom. Both Retry and leaving for the menu must leave
		// timeScale at 1.
		s = Do("tap ButtonRetry", "wait 5");
		Assert.Contains("[Scene] Level1_1", s);
		Assert.Equal(EGameState.GAME_STATE_CAMERA_ZOOM, State);
		Assert.Equal(1f, Time.timeScale);
		s = Do("key escape", "wait 0.5", "tap ButtonMenu", "wait 1");
		Assert.Contains("[Scene] MainMenu", s);
		Assert.Equal(1f, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void CrashAndBustedReviveByGemsOrAdAtTheLastCheckpointElseShowTheirScreen()
	{
		Level();
		Until(EGameState.GAME_STATE_GAMEPLAY);
		// At 2.8 s (z 44), past the gem, steering left hits the obstacle. One gem is held, so the
		// 1-gem revive can be paid either with gems or with the video.
		string s = Do("wait 2.8", HoldLeft, "wait 2", "show");
		Assert.Equal(EGameState.GAME_STATE_CRASHED, State);
		Assert.Contains("text TextReviveGems: 1 Gems", s);
		Assert.Contains("button ButtonWatchVideo", s);
		Assert.Contains("button ButtonSpendGems", s);
		Do("wait 1");
		// A second into the choice, the revive timer image has moved off full but has not emptied.
		Assert.InRange(Obj("ImageReviveTimer").GetComponent<Image>().fillAmount, 0.3f, 0.95f);

		// Paying takes the only gem and puts the car back at the last checkpoint, the gameplay
		// start at z 16.
		Do("tap ButtonSpendGems");
		Assert.Equal(0, Gems);
		Assert.Equal(new Vector3(0f, 0f, 16f), Car.position);
		Until(EGameState.GAME_STATE_GAMEPLAY);
		Do(Wait4, HoldRight, "wait 1");
		Assert.True(Info.StarTaken);
		// After the star, steering left meets the police. This second revive costs 2 gems, and
		// with none left the gem button is gone.
		s = Do("hold left 2", "wait 1.5", "show");
		Assert.Equal(EGameState.GAME_STATE_BUSTED, State);
		Assert.Contains("text TextReviveGems: 2 Gems", s);
		Assert.DoesNotContain("ButtonSpendGems", s);

		// The rewarded video revives the car at z 65, a later checkpoint than z 16.
		s = Do("tap ButtonWatchVideo");
		Assert.Contains("[Ads] Show rewardedVideo", s);
		Assert.Equal(new Vector3(0f, 0f, 65f), Car.position);
		Until(EGameState.GAME_STATE_GAMEPLAY);
		Do(HoldLeft);
		Until(EGameState.GAME_STATE_BUSTED);
		// If no revive is taken, the busted screen shows; the star taken during this run is not
		// kept and the total stays 0.
		s = Do("wait 8", "show");
		Assert.Contains("text TextBusted: Busted!", s);
		Assert.False(Info.StarTaken);
		Assert.Equal(0, Stars);

		// With the network off, a crash offers no video, and the back key does not open the pause
		// menu, so the crashed screen stays.
		Do("tap ButtonRetry", "wait 5", "net off");
		Until(EGameState.GAME_STATE_GAMEPLAY);
		Do(HoldLeft);
		Until(EGameState.GAME_STATE_CRASHED);
		s = Do("key escape", "wait 1.5", "show");
		Assert.DoesNotContain("ButtonWatchVideo", s);
		Assert.DoesNotContain("ButtonResume", s);
		Assert.Contains("text TextCrashed: Crashed!", s);
		NoErrors();
	}

	[Fact]
	public void HideoutCompletesTheLevelKeepsTheBestTimeShowsTheResultsAndAnAdEveryThirdGame()
	{
		Level();
		Until(EGameState.GAME_STATE_GAMEPLAY);
		// 4 + 1 + 1 + 1 + 6.3 = 13.3 s of gameplay: the star is taken in the right lane and the
		// car returns to the middle lane. It reaches the hideout, whose door is then open and
		// whose arrival hides the HUD canvas.
		Do(Wait4, HoldRight, "wait 1", HoldLeft, "wait 6.3");
		Assert.True(Obj("HideOutDoor").GetComponent<Animator>().GetBool("Open"));
		Assert.False(Obj("CanvasMain").activeSelf);
		string s = Until(EGameState.GAME_STATE_LEVELCOMPLETE);
		Assert.True(Info.LevelCompleted && Info.IsLevelCompletedInTime && Info.StarTaken);
		Assert.Equal(3, Info.StarAchievedCount);
		Assert.Equal(3, Stars);
		// The first completion's time, between 13 and 15 s, is the best time that the slower runs
		// below must not replace.
		float best = Info.TimeTakenToComplete;
		Assert.InRange(best, 13f, 15f);
		Assert.False(LevelManager.Instance.GetLevelInfo(1).IsLocked);
		Assert.Contains("Next Level Unlocked 1", s);

		s = Do("wait 5", "show");
		// The results about 5 s later: level 2 unlocked, all three ticks with their last animation
		// done, every star fully opaque, and no interstitial video after this first completion.
		foreach (string line in new[] { "text TextLevelUnlocked: Level 2 Unlocked", "image ImageLevelComplete", "image Tick1: Tick", "image Tick2: Tick", "image Tick3: Tick", "Tick3Anim Done" })
			Assert.Contains(line, s);
		Assert.All(Enumerable.Range(1, 3), i => Assert.Equal(1f, Obj("Star" + i).GetComponent<Image>().color.a));
		Assert.True(Obj("Stars").GetComponent<Animator>().GetBool("show"));
		Assert.True(Obj("HideOutDoor").GetComponent<Animator>().GetBool("Default"));
		Assert.DoesNotContain("[Ads] Show video", s);

		// The second run crashes and revives by video, so it finishes slower and the stored best
		// time stays. Its "[Ads] Show rewardedVideo" line does not contain "[Ads] Show video", so
		// it does not trip the check.
		Do("tap ButtonRetry", "wait 5");
		Until(EGameState.GAME_STATE_GAMEPLAY);
		Do("wait 2.8", HoldLeft);
		Until(EGameState.GAME_STATE_CRASHED);
		Do("wait 1", "tap ButtonWatchVideo");
		s = Until(EGameState.GAME_STATE_LEVELCOMPLETE);
		Assert.Equal(best, Info.TimeTakenToComplete);
		Assert.DoesNotContain("[Ads] Show video", s);

		// The third completion in this test is the one that shows the video.
		Do("wait 3", "tap ButtonRetry", "wait 5");
		s = Until(EGameState.GAME_STATE_LEVELCOMPLETE);
		Assert.Contains("[Ads] Show video", s);
		NoErrors();
	}

	// The results screen's times, kept as floats: seconds and hundredths.
	[Fact]
	public void TheTimeTextShowsSecondsAndHundredths()
	{
		// 17.03 gives 17 seconds and 03 hundredths; 13.9 gives 90 hundredths, so the hundredths
		// are padded to two digits rather than shown as the tenth's 9.
		Assert.Equal("17:03", GameUtils.getFormattedTimeFromSecond(17.03f));
		Assert.Equal("13:90", GameUtils.getFormattedTimeFromSecond(13.9f));
	}

	[Fact]
	public void AfterALevelShareRateNextAndAtTheLastLevelTheWorldSelection()
	{
		// Level(1) is the second level, scene Level1_2, where driving straight in the middle lane
		// reaches the hideout; Next then loads Level1_3 and selects id 2.
		Level(1);
		Until(EGameState.GAME_STATE_LEVELCOMPLETE);
		string s = Do("wait 3", "tap ButtonShare", "tap ButtonRateUs");
		Assert.Contains("[Facebook]", s);
		Assert.Contains("[Application] OpenURL market://", s);
		s = Do("tap ButtonNext", "wait 5");
		Assert.Contains("[Scene] Level1_3", s);
		Assert.Equal(2, LevelManager.Instance.SelectedLevelId);
		Assert.Contains("text TextLevel: Level 3", Until(EGameState.GAME_STATE_GAMEPLAY) + Do("wait 1.5", "show"));

		// Level(14) restarts the game in the same folder and plays Level1_15. Next after it goes
		// back to world selection and shows no level-unlocked text.
		Level(14);
		Until(EGameState.GAME_STATE_LEVELCOMPLETE);
		s = Do("wait 3", "show", "tap ButtonNext", "wait 1");
		Assert.DoesNotContain("TextLevelUnlocked", s);
		Assert.Contains("[Scene] WorldSelection", s);
		NoErrors();
	}
}
