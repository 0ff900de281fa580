using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The menu scenes: what each scene file held that the scripts reference, look up or are called by.
public static class MenuScenes
{
	static readonly string[] tips =
	{
		"Pick up fuel cans: the tank runs dry fast.",
		"Grab the star on the road for a better result.",
		"Gems unlock faster cars in the garage.",
		"Crash into an obstacle and the getaway is over.",
		"Reach the hideout before the police catch up."
	};

	public static void Register()
	{
		Host.RegisterScene(EScenes.SCENE_MAINMENU.GetEnumDescription(), MainMenu);
		Host.RegisterScene(EScenes.SCENE_WORLD_SELECTION.GetEnumDescription(), WorldSelection);
		Host.RegisterScene(EScenes.SCENE_LEVEL_SELECTION.GetEnumDescription(), LevelSelection);
		Host.RegisterScene(EScenes.SCENE_CAR_SELECTION.GetEnumDescription(), CarSelection);
		Host.RegisterScene(EScenes.SCENE_INAPP.GetEnumDescription(), InApp);
		Host.RegisterScene(EScenes.SCENE_LOADING.GetEnumDescription(), Loading);
	}

	static EventSystem Events()
	{
		return Build.Obj("EventSystem").AddComponent<EventSystem>();
	}

	static GameObject Back(Transform parent, UnityAction onClick)
	{
		return Build.Button("ButtonBack", parent, onClick).gameObject;
	}

	// A panel that an animator slides in and out; the hide clip ends in the script's method.
	static Animator Scroll(GameObject scroll, string hideDone)
	{
		Animator animator = scroll.AddComponent<Animator>();
		animator.AddStateEvent("hide", 1, 0.5f, scroll, hideDone);
		return animator;
	}

	static SwitchImage Switch(string name, Transform parent, ESprite state, UnityAction onClick)
	{
		Button button = Build.Button(name, parent, onClick);
		SwitchImage image = button.gameObject.AddComponent<SwitchImage>();
		Build.Set(image, "State", state);
		Build.Set(image, "currSprite", button.GetComponent<Image>());
		Build.Set(image, "spriteOn", Build.Sprite(state == ESprite.MUSIC ? "MusicOn" : "SfxOn"));
		Build.Set(image, "spriteOff", Build.Sprite(state == ESprite.MUSIC ? "MusicOff" : "SfxOff"));
		return image;
	}

	static GameObject Popup(string name, Transform parent, MenuSelected[] selected, EMenuPopScreen screen, UnityAction close)
	{
		GameObject popup = Build.UI(name, parent);
		popup.SetActive(false);
		selected[(int)screen] = new MenuSelected { screenPop = screen };
		if (close != null)
			selected[(int)screen].obj = Build.Button("ButtonClose", popup.transform, close).gameObject;
		return popup;
	}

	static void MainMenu()
	{
		EventSystem events = Events();
		GameObject background = Build.Obj("Background");
		background.AddComponent<Renderer>();
		Build.Set(background.AddComponent<ParallaxScrolling>(), "speed", 0.05f);

		GameObject canvas = Build.Canvas("CanvasMain");
		Transform main = canvas.transform;
		MainMenuController menu = Build.Obj("MainMenuController").AddComponent<MainMenuController>();
		Build.Button("ButtonPlay", main, menu.PlayClicked);
		Build.Button("ButtonCarSelection", main, menu.CarSelectionClicked);
		Build.Button("ButtonStore", main, menu.StoreClicked);
		Build.Button("ButtonSettings", main, menu.SettingsClicked);
		Build.Button("ButtonShare", main, menu.ShareClicked);

		GameObject left = Build.UI("MenuLeftScroll", main);
		MenuLeftScroll leftScroll = left.AddComponent<MenuLeftScroll>();
		Build.Set(leftScroll, "animatorRef", Scroll(left, "scrollLeftHideDone"));
		SwitchImage music = Switch("ButtonMusic", left.transform, ESprite.MUSIC, menu.ToggleMusic);
		SwitchImage sfx = Switch("ButtonSfx", left.transform, ESprite.SFX, menu.ToggleSfx);
		Build.Button("ButtonHelp", left.transform, menu.HelpClicked);
		Build.Button("ButtonCredits", left.transform, menu.CreditsClicked);

		GameObject right = Build.UI("MenuRightScroll", main);
		MenuRightScroll rightScroll = right.AddComponent<MenuRightScroll>();
		Build.Set(rightScroll, "animatorRef", Scroll(right, "scrollRightHideDone"));
		Build.Button("ButtonApplyCode", right.transform, menu.ApplyReferralCodeClicked);
		Build.Button("ButtonInviteFriends", right.transform, menu.InviteFriendsClicked);
		Build.Button("ButtonRateUs", right.transform, menu.RateusClicked);
		Build.Button("ButtonMoreGames", right.transform, menu.MoreGamesClicked);

		MenuSelected[] selected = new MenuSelected[5];
		GameObject apply = Popup("PopupApply", main, selected, EMenuPopScreen.SCREEN_APPLY, menu.ClosePopClicked);
		InputField code = Build.UI("InputReferralCode", apply.transform).AddComponent<InputField>();
		Text referralError = Build.Text("TextReferralError", apply.transform);
		Build.Button("ButtonApply", apply.transform, menu.ApplyClicked);
		Build.Button("ButtonRefer", apply.transform, menu.ReferralCloseClicked);

		GameObject refer = Popup("PopupRefer", main, selected, EMenuPopScreen.SCREEN_REFER, null);
		Build.Set(refer.AddComponent<GetReferralCode>(), "referralCodeText", Build.Text("TextReferralCode", refer.transform));
		selected[(int)EMenuPopScreen.SCREEN_REFER].obj = Back(refer.transform, refer.AddComponent<ReferController>().BackClicked);

		GameObject invite = Popup("PopupInvite", main, selected, EMenuPopScreen.SCREEN_INVITE, menu.ClosePopClicked);
		Text inviteError = Build.Text("TextInviteError", invite.transform);
		inviteError.gameObject.SetActive(false);
		Build.Button("ButtonInvite", invite.transform, menu.InviteClicked);
		Build.Button("ButtonFacebookInvite", invite.transform, () => FacebookManager.Instance.InviteOnFB());
		Build.Button("ButtonFacebookRequest", invite.transform, () => FacebookManager.Instance.ShareWithUsers());

		GameObject help = Popup("PopupHelp", main, selected, EMenuPopScreen.SCREEN_HELP, menu.ClosePopClicked);
		HowToPlay howToPlay = help.AddComponent<HowToPlay>();
		Build.Set(howToPlay, "instImage", Build.Image("ImageHelpPage", help.transform));
		Build.Set(howToPlay, "instructions", new[] { Build.Sprite("HelpPage1"), Build.Sprite("HelpPage2"), Build.Sprite("HelpPage3"), Build.Sprite("HelpPage4") });
		Build.Button("ButtonLeftArrow", help.transform, howToPlay.LeftArrowClicked);
		Build.Button("ButtonRightArrow", help.transform, howToPlay.RightArrowClicked);

		GameObject credits = Popup("PopupCredits", main, selected, EMenuPopScreen.SCREEN_CREDITS, menu.ClosePopClicked);
		Build.Text("TextCredits", credits.transform, "A getaway drive. Code, art and sound by the team.");

		MenuTvEventHandler tv = menu.gameObject.AddComponent<MenuTvEventHandler>();
		Build.Set(tv, "eventSystemRef", events);
		Build.Set(tv, "menuSelected", selected);

		Build.Set(menu, "screenRef", new[] { apply, refer, invite, help, credits });
		Build.Set(menu, "referralCodeRef", code);
		Build.Set(menu, "referralError", referralError);
		Build.Set(menu, "inviteError", inviteError);
		Build.Set(menu, "leftScrollRef", leftScroll);
		Build.Set(menu, "rightScrollRef", rightScroll);
		Build.Set(menu, "switchMusicRef", music);
		Build.Set(menu, "switchSfxRef", sfx);
		Build.Set(menu, "menuTvEventHandlerRef", tv);
		Build.Set(menu, "canvasMainRef", canvas.GetComponent<CanvasGroup>());
	}

	static void WorldSelection()
	{
		EventSystem events = Events();
		GameObject canvas = Build.Canvas("CanvasWorld");
		WorldController worlds = Build.Obj("WorldController").AddComponent<WorldController>();

		GameObject scroll = Build.UI("ScrollWorlds", canvas.transform);
		ScrollRect rect = scroll.AddComponent<ScrollRect>();
		rect.content = (RectTransform)Build.UI("Content", scroll.transform).transform;
		rect.content.gameObject.AddComponent<GridLayoutGroup>().cellSize = new Vector2(400f, 300f);
		scroll.AddComponent<WorldMenuScroll>().MaskTransform = (RectTransform)scroll.transform;

		Build.Button("ButtonStore", canvas.transform, worlds.StoreClicked);
		Build.Set(worlds, "eventSysRef", events);
		Build.Set(worlds, "parentCanvasObject", rect.content.gameObject);
		Build.Set(worlds, "BackBtn", Back(canvas.transform, worlds.BackClicked));
	}

	static void LevelSelection()
	{
		EventSystem events = Events();
		GameObject canvas = Build.Canvas("CanvasLevel");
		LevelController levels = Build.Obj("LevelController").AddComponent<LevelController>();
		GameObject grid = Build.UI("GridLevels", canvas.transform);
		grid.AddComponent<GridLayoutGroup>();

		Build.Set(levels, "eventSystemRef", events);
		Build.Set(levels, "parentCanvasObject", grid);
		Build.Set(levels, "starAchievedCount", Build.Text("TextStars", canvas.transform));
		Build.Set(levels, "BackBtn", Back(canvas.transform, levels.BackClicked));
	}

	static void CarSelection()
	{
		EventSystem events = Events();
		GameObject cam = Build.Obj("MainCamera", null, "MainCamera");
		cam.AddComponent<Camera>();
		GameObject vehicles = Build.Obj("Vehicles");

		Transform canvas = Build.Canvas("CanvasCarSelection").transform;
		CarSelection cars = Build.Obj("CarSelection").AddComponent<CarSelection>();
		Button gem = Build.Button("ButtonGem", canvas, cars.GemPriceClicked);
		Build.Text("TextCarGemPrice", gem.transform);
		Button play = Build.Button("ButtonPlay", canvas, cars.PlayClicked);

		GameObject message = Build.Canvas("CanvasMessage");
		Build.Text("TextMessage", message.transform, "Not enough gems. Get more in the store?");
		Button yes = Build.Button("ButtonYes", message.transform, cars.YesClicked);
		Build.Button("ButtonNo", message.transform, cars.NoClicked);
		message.SetActive(false);

		Build.Set(cars, "eventSysRef", events);
		Build.Set(cars, "mainCamRef", cam.GetComponent<Camera>());
		Build.Set(cars, "gemCount", Build.Text("TextGems", canvas));
		Build.Set(cars, "carName", Build.Text("TextCarName", canvas));
		Build.Set(cars, "vehicleObj", vehicles);
		Build.Set(cars, "canvasMessage", message);
		Build.Set(cars, "carButtons", new[] { gem.gameObject, play.gameObject });
		Build.Set(cars, "BackBtn", Back(canvas, cars.BackClicked));
		Build.Set(cars, "yesBtn", yes.gameObject);
	}

	static void InApp()
	{
		EventSystem events = Events();
		GameObject canvas = Build.Canvas("CanvasInApp");
		InAppController store = Build.Obj("InAppController").AddComponent<InAppController>();
		Text gems = Build.Text("TextGems", canvas.transform);

		GameObject grid = Build.UI("GridSlots", canvas.transform);
		GameObject[] slots = new GameObject[4];
		Text[] cost = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			int id = i;
			string product = i == 0 ? "NoAds" : "Gems" + i;
			slots[i] = Build.UI("Slot" + product, grid.transform);
			Build.Button("Button" + product, slots[i].transform, () => store.BuyProduct(id));
			cost[i] = Build.Text("TextPrice" + product, slots[i].transform);
		}
		GameObject restore = Build.Button("ButtonRestore", canvas.transform, store.RestoreClicked).gameObject;

		GameObject message = Build.Canvas("CanvasMessage");
		Text text = Build.Text("TextMessage", message.transform);
		GameObject ok = Build.Button("ButtonOk", message.transform, store.OkClicked).gameObject;
		message.SetActive(false);
		GameObject restoring = Build.Canvas("CanvasRestoreMessage");
		Text restoreText = Build.Text("TextRestoreMessage", restoring.transform);
		restoring.SetActive(false);

		Build.Set(store, "eventSysRef", events);
		Build.Set(store, "textGems", gems);
		Build.Set(store, "message", text);
		Build.Set(store, "restoreMessage", restoreText);
		Build.Set(store, "canvasMainGrp", canvas.GetComponent<CanvasGroup>());
		Build.Set(store, "canvasRestoreMessage", restoring);
		Build.Set(store, "canvasMessage", message);
		Build.Set(store, "noAdsSlot", slots[0]);
		Build.Set(store, "gems1Slot", slots[1]);
		Build.Set(store, "BackBtn", Back(canvas.transform, store.BackClicked));
		Build.Set(store, "RestoreBtn", restore);
		Build.Set(store, "OkBtn", ok);
		Build.Set(store, "productCost", cost);
		Build.Set(store, "gridRef", grid.AddComponent<GridLayoutGroup>());
	}

	static void Loading()
	{
		GameObject canvas = Build.Canvas("CanvasLoading");
		LoadingManager loading = Build.Obj("LoadingManager").AddComponent<LoadingManager>();
		Build.Set(loading, "textDescription", Build.Text("TextTip", canvas.transform));
		Build.Set(loading, "data", tips);
	}
}
