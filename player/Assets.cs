using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The project's assets: the data assets, the Resources prefabs and the car prefabs, with blank placeholder art.
public static class Assets
{
	public static WorldInfo Worlds;
	public static LevelInfo Levels;
	public static CarInfo Cars;

	static readonly string[] worldNames = { "Downtown", "Harbour", "Hills" };
	static readonly string[] carNames = { "Rusty Sedan", "City Hatch", "Pickup", "Cab", "Delivery Van", "Muscle Car", "Jeep", "Coupe", "Sports Car", "Limousine" };
	static readonly int[] carGems = { 0, 20, 40, 60, 80, 100, 150, 200, 250, 300 };

	public static void Create()
	{
		Worlds = ScriptableObject.CreateInstance<WorldInfo>();
		Worlds.WorldList = new WorldBase[3];
		for (int i = 0; i < 3; i++)
		{
			Worlds.WorldList[i] = new WorldBase { worldId = i, worldName = worldNames[i], imageWorld = Build.Sprite("World" + (i + 1)), starsToUnlock = 30 * i };
			Worlds.WorldList[i].IsAvailable = i == 0;
		}

		Sprite open = Build.Sprite("LevelOpen"), locked = Build.Sprite("LevelLocked"), star = Build.Sprite("StarOn"), noStar = Build.Sprite("StarOff");
		Levels = ScriptableObject.CreateInstance<LevelInfo>();
		Levels.LevelList = new LevelBase[45];
		for (int i = 0; i < 45; i++)
			Levels.LevelList[i] = new LevelBase { levelId = i, TimeRequiredToComplete = 40f, imageLevel = open, imageLocked = locked, imageStarAchieved = star, imageStarLocked = noStar };

		Cars = ScriptableObject.CreateInstance<CarInfo>();
		Cars.CarList = new CarBase[10];
		for (int i = 0; i < 10; i++)
		{
			int id = i;
			Cars.CarList[i] = new CarBase { carId = i, carName = carNames[i], priceGem = carGems[i], menuCar = Host.Prefab(() => Build.Obj("Car" + id)), gameCar = Host.Prefab(() => LevelScene.BuildGameCar(id)) };
		}

		Host.RegisterPrefab("ButtonWorld", ButtonWorld);
		Host.RegisterPrefab("ButtonLevel", ButtonLevel);
		Host.RegisterPrefab("BonusReceived", BonusReceived);
	}

	static GameObject ButtonWorld()
	{
		Button button = Build.Button("ButtonWorld", null);
		Build.Text("TextWorldName", button.transform);
		Build.Image("ImageBg", button.transform);
		Build.Image("ImageOverlay", button.transform, Build.Sprite("Lock"));
		WorldEventsObserver observer = button.gameObject.AddComponent<WorldEventsObserver>();
		EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();
		On(trigger, EventTriggerType.Select, observer, Highlighted);
		On(trigger, EventTriggerType.Deselect, observer, Normal);
		On(trigger, EventTriggerType.Submit, observer, Pressed);
		return button.gameObject;
	}

	// An EventTrigger entry calling the observer as a persistent listener does, so that Instantiate re-points it.
	static void On(EventTrigger trigger, EventTriggerType type, WorldEventsObserver observer, Action<WorldEventsObserver, BaseEventData> call)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
		entry.callback.AddListener((UnityAction<BaseEventData>)Delegate.CreateDelegate(typeof(UnityAction<BaseEventData>), observer, call.Method));
		trigger.triggers.Add(entry);
	}

	static void Highlighted(WorldEventsObserver observer, BaseEventData data) { observer.ButtonHighlighted(); }
	static void Normal(WorldEventsObserver observer, BaseEventData data) { observer.ButtonNormal(); }
	static void Pressed(WorldEventsObserver observer, BaseEventData data) { observer.ButtonPressed(); }

	static GameObject ButtonLevel()
	{
		Button button = Build.Button("ButtonLevel", null);
		Build.Text("TextLevelNo", button.transform);
		for (int i = 1; i <= 3; i++)
			Build.Image("ImageStar" + i, button.transform, Levels.LevelList[0].imageStarLocked).gameObject.SetActive(false);
		return button.gameObject;
	}

	static GameObject BonusReceived()
	{
		GameObject canvas = Build.UI("BonusReceived", null);
		canvas.AddComponent<Canvas>();
		BonusReceived bonus = canvas.AddComponent<BonusReceived>();
		Build.Set(bonus, "bonusAmount", Build.Text("TextBonus", canvas.transform));
		Build.Button("ButtonBonusOk", canvas.transform, bonus.BonusOkClicked);
		return canvas;
	}
}
