/*
 * Each test starts the game on a device folder, walks the menus by tapping, typing, swiping and
 * selecting named objects, and then checks the printed output, the saved preferences and the
 * active scene. The small helpers read and write the game's preferences directly by key, both to
 * set up a case and to check what the menus saved. Starting with another device name gives a
 * second player in the same test folder. Both players share the referral backend folder that
 * GameTest sets, which is how one device's code becomes valid on the other.
 */
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The loader and the menus, driven through the player's commands: one test a job.
public class MenuTests : GameTest
{
	// Starts the game on a device and waits for the main menu to take taps.
	string Menu(string device = "device")
	{
		Start(device);
		// Three seconds are enough: at 1.8 s the Play button still refuses taps, and by 2.8 s it
		// opens world selection.
		return Do("wait 3");
	}

	/// <summary>
	/// Int preferences are read back as strings, so a total of 10 gems compares as "10".
	/// </summary>
	static string Key(EKeys key) { return PlayerPrefsPlus.Instance.GetString(key.ToString()); }
	static void SetKey(EKeys key, int value) { PlayerPrefsPlus.Instance.SetInt(key.ToString(), value); }
	static bool Flag(EKeys key) { return PlayerPrefsPlus.Instance.GetBool(key.ToString()); }
	/// <summary>
	/// Escaped so that names such as ButtonWorld(Clone) match literally instead of as a regex
	/// group.
	/// </summary>
	static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

	string ApplyCode(string code)
	{
		// Opens the code popup again on each call so that calls can follow one another; the
		// returned text is the screen after applying.
		return Do("tap ButtonApplyCode", "type InputReferralCode " + code, "tap ButtonApply", "show");
	}

	[Fact]
	public void StartSetsUpANewPlayerOrBumpsAnOldOneAndFadesIntoTheMainMenu()
	{
		Start();
		// A fresh folder takes the new-user path, and Play refuses taps until the fade-in ends.
		Assert.Contains("ButtonPlay is not interactable", Do("wait 1.8", "tap ButtonPlay"));
		Assert.Contains("** New User **", Host.Output.ToString());
		Assert.Equal("MainMenu", Host.ActiveScene);
		Assert.Contains("[Scene] WorldSelection", Do("wait 1", "tap ButtonPlay", "wait 1"));

		// An older stored version sends the next start down the old-user path, which writes the
		// current version; a third start, already at that version, sets nothing.
		SetKey(EKeys.KEY_VERSION, 1000);
		Menu();
		Assert.Contains("** Old User **", Host.Output.ToString());
		Assert.Equal("1112", Key(EKeys.KEY_VERSION));
		Menu();
		Assert.Contains("** Nothing Set **", Host.Output.ToString());
		Assert.Equal("MainMenu", Host.ActiveScene);
		NoErrors();
	}

	[Fact]
	public void SettingsScrollInAndOutAndTheSoundTogglesAreKept()
	{
		Menu();
		MenuLeftScroll scroll = Object.FindObjectOfType<MenuLeftScroll>();
		// Music shows as off at first. After toggling music on and effects off and restarting,
		// both choices are read back from the preferences.
		Assert.Contains("image ButtonMusic: MusicOff", Do("tap ButtonSettings", "show"));
		Assert.Equal(EScroll.SCROLL_SHOW, scroll.ScrollState);
		// A second tap on Settings starts the hide; a second later the scroll rests in its default
		// state.
		Do("tap ButtonMusic", "tap ButtonSfx", "tap ButtonSettings");
		Assert.Equal(EScroll.SCROLL_HIDE, scroll.ScrollState);
		Do("wait 1");
		Assert.Equal(EScroll.SCROLL_DEFAULT, scroll.ScrollState);

		string shown = Menu() + Do("show");
		Assert.Contains("image ButtonMusic: MusicOn", shown);
		Assert.Contains("image ButtonSfx: SfxOff", shown);
		Assert.True(Flag(EKeys.KEY_MUSIC));
		Assert.False(Flag(EKeys.KEY_SFX));
		NoErrors();
	}

	[Fact]
	public void HelpPagesWrapBothWaysAndPopupsClose()
	{
		Menu();
		// Four pages that wrap: left from the first gives the fourth, and right from the fourth
		// gives the first.
		Assert.Contains("image ImageHelpPage: HelpPage1", Do("tap ButtonHelp", "show"));
		Assert.Contains("image ImageHelpPage: HelpPage4", Do("tap ButtonLeftArrow", "show"));
		Assert.Contains("image ImageHelpPage: HelpPage1", Do("tap ButtonRightArrow", "show"));
		Assert.Contains("image ImageHelpPage: HelpPage2", Do("tap ButtonRightArrow", "show"));
		// Opening the credits replaces the help page, and Close hides the credits too.
		string credits = Do("tap ButtonClose", "tap ButtonCredits", "show");
		Assert.DoesNotContain("ImageHelpPage", credits);
		Assert.Contains("text TextCredits:", credits);
		Assert.DoesNotContain("TextCredits", Do("tap ButtonClose", "show"));
		NoErrors();
	}

	[Fact]
	public void ShareScrollOpensRateUsAndMoreGames()
	{
		Menu();
		MenuRightScroll scroll = Object.FindObjectOfType<MenuRightScroll>();
		// The first tap shows the share scroll; a second tap plus a second's wait bring it back to
		// default.
		Do("tap ButtonShare");
		Assert.Equal(EScroll.SCROLL_SHOW, scroll.ScrollState);
		Assert.Contains("[Application] OpenURL market://details?id=", Do("tap ButtonRateUs"));
		Assert.Contains("[Application] OpenURL https://play.google.com/store/apps/dev?id=", Do("tap ButtonMoreGames"));
		Do("tap ButtonShare", "wait 1");
		Assert.Equal(EScroll.SCROLL_DEFAULT, scroll.ScrollState);
		NoErrors();
	}

	[Fact]
	public void ApplyingAReferralCodeChecksItAndGivesTheBonusOnce()
	{
		// The friend device makes its own code in the shared backend. This device then tries the
		// error cases in turn: an empty code, no network, an unknown code and its own code.
		Menu("friend");
		string friendCode = Key(EKeys.KEY_REFERRAL_CODE);
		Menu();
		Assert.Contains("text TextReferralError: Enter Referral Code", ApplyCode(string.Empty));
		Do("net off");
		// No network is reported even for the friend's valid code, so the network is checked
		// before the code.
		Assert.Contains("text TextReferralError: No Internet Connection", ApplyCode(friendCode));
		Do("net on");
		Assert.Contains("text TextReferralError: Invalid Referral Code", ApplyCode("NOCODE"));
		Assert.Contains("text TextReferralError: Invalid Referral Code", ApplyCode(Key(EKeys.KEY_REFERRAL_CODE)));
		// The friend's code gives 10 gems once; a second try reports it already applied and the
		// total stays 10.
		string applied = ApplyCode(friendCode);
		Assert.Contains("text TextBonus: You Received Referral Bonus 10 Gems", applied);
		Assert.DoesNotContain("TextReferralError", applied);
		Assert.Equal("10", Key(EKeys.KEY_TOTAL_GEMS));
		Assert.DoesNotContain("TextBonus", Do("tap ButtonBonusOk", "show"));
		Assert.Contains("text TextReferralError: Referral Code Already Applied", ApplyCode(friendCode));
		Assert.Equal("10", Key(EKeys.KEY_TOTAL_GEMS));
		NoErrors();
	}

	[Fact]
	public void TheReferScreenShowsTheOwnCodeAndGoesBack()
	{
		Menu();
		string code = Key(EKeys.KEY_REFERRAL_CODE);
		Assert.False(string.IsNullOrEmpty(code));
		Assert.Contains("text TextReferralCode: Referral Code: " + code, Do("tap ButtonApplyCode", "tap ButtonRefer", "show"));
		string back = Do("tap ButtonBack", "wait 1.5", "show");
		Assert.Contains("[Scene] MainMenu", back);
		Assert.DoesNotContain("TextReferralCode", back);
		NoErrors();
	}

	[Fact]
	public void InvitingFriendsSharesTheCodeOrSaysThereIsNoNetwork()
	{
		Menu();
		// The network is checked when Invite is tapped. Online, it opens a share link carrying the
		// player's own code between URL-encoded spaces.
		Do("tap ButtonInviteFriends", "net off");
		Assert.Contains("text TextInviteError: No Internet Connection", Do("tap ButtonInvite", "show"));
		string shared = Do("net on", "tap ButtonInvite");
		Assert.Contains("[Application] OpenURL https://wa.me/?text=", shared);
		Assert.Contains("code%20" + Key(EKeys.KEY_REFERRAL_CODE) + "%20", shared);
		string invited = Do("tap ButtonFacebookInvite");
		Assert.Contains("[Facebook] AppInvite https://fb.me/app-link", invited);
		Assert.Contains("Success on Invite", invited);
		Assert.Contains("Success on SharewithUsers", Do("tap ButtonFacebookRequest"));
		NoErrors();

		// After a start with the network off, the first Facebook invite tap once online sends no
		// AppInvite, and the second one does.
		Start();
		Do("net off", "wait 3", "net on", "tap ButtonInviteFriends");
		Assert.DoesNotContain("AppInvite", Do("tap ButtonFacebookInvite"));
		Assert.Contains("[Facebook] AppInvite https://fb.me/app-link", Do("tap ButtonFacebookInvite"));
		NoErrors();
	}

	[Fact]
	public void TheMainMenuCreditsTheReferrerOncePerFriend()
	{
		// When the friend applies this device's code, this device gets 10 gems and one referral on
		// its next main menu, and nothing on the start after that.
		Menu();
		string code = Key(EKeys.KEY_REFERRAL_CODE);
		Menu("friend");
		ApplyCode(code);
		Assert.Contains("text TextBonus: You Received Referral Bonus 10 Gems", Menu() + Do("wait 1", "show"));
		Assert.Equal("10", Key(EKeys.KEY_TOTAL_GEMS));
		Assert.Equal(1, GameManager.Instance.ReferralCount);
		Assert.DoesNotContain("TextBonus", Menu() + Do("wait 1", "show"));
		Assert.Equal("10", Key(EKeys.KEY_TOTAL_GEMS));
		NoErrors();
	}

	[Fact]
	public void TheBackKeyQuitsFromTheMainMenu()
	{
		Menu();
		// The back key on the main menu asks the host to quit.
		Assert.Contains("[Application] Quit", Do("key escape"));
		Assert.True(Host.QuitRequested);
		NoErrors();
	}

	[Fact]
	public void WorldSelectionShowsLocksUnlocksWithStarsAndOpensLevels()
	{
		Menu();
		// With world 1 made available, 29 stars leave two world buttons locked. At 30, only one is
		// locked and world 1 reports unlocked, so its unlock falls at 30 stars.
		Assets.Worlds.WorldList[1].IsAvailable = true;
		SetKey(EKeys.KEY_TOTAL_STARS, 29);
		string shown = Do("tap ButtonPlay", "wait 1.5", "show");
		Assert.Equal(2, Count(shown, "button ButtonWorld(Clone) (not interactable)"));
		Assert.Contains("text TextWorldName: Downtown", shown);
		// Back from the store leads to the main menu, not to world selection.
		Assert.Contains("[Scene] InApp", Do("tap ButtonStore", "wait 1.5"));
		Assert.Contains("[Scene] MainMenu", Do("tap ButtonBack", "wait 1.5"));

		SetKey(EKeys.KEY_TOTAL_STARS, 30);
		shown = Do("tap ButtonPlay", "wait 1.5", "show");
		Assert.Equal(1, Count(shown, "button ButtonWorld(Clone) (not interactable)"));
		Assert.False(Assets.Worlds.WorldList[1].IsLocked);

		Transform scroll = GameObject.Find("ScrollWorlds").transform, content = scroll.GetComponent<UnityEngine.UI.ScrollRect>().content;
		// Selecting the second world scrolls the content to x -400. Selecting the first enlarges
		// its name within 0.25 s, and moving on to the store shrinks it back to 1 and scrolls to
		// 0.
		Do("select ButtonWorld(Clone)#2");
		Assert.Equal(-400f, content.localPosition.x, 1);
		Transform name = GameObject.Find("ButtonWorld(Clone)").transform.Find("TextWorldName");
		Do("select ButtonWorld(Clone)", "wait 0.25");
		Assert.True(name.localScale.x > 1.01f);
		Do("select ButtonStore", "wait 0.3");
		Assert.Equal(1f, name.localScale.x);
		Assert.Equal(0f, content.localPosition.x, 1);
		Assert.Equal(0f, scroll.localPosition.x);

		// Tapping the second world opens its levels with world id 1; each Back goes up one scene.
		Assert.Contains("[Scene] LevelSelection", Do("tap ButtonWorld(Clone)#2", "wait 1.5"));
		Assert.Equal(1, LevelManager.Instance.SelectedWorldId);
		Assert.Contains("[Scene] WorldSelection", Do("tap ButtonBack", "wait 1.5"));
		Assert.Contains("[Scene] MainMenu", Do("tap ButtonBack", "wait 1.5"));
		NoErrors();
	}

	[Fact]
	public void LevelSelectionShowsLocksAndStarsAndLoadsALevelThroughTheLoadingScreen()
	{
		Menu();
		// With level 0 at 2 stars and level 1 unlocked, 2 of the 15 buttons are open and level 2's
		// number shows but level 3's does not. 2 of their 6 star slots are lit, and the total
		// reads 2/45, for 15 levels of 3 stars.
		Assets.Levels.LevelList[0].StarAchievedCount = 2;
		Assets.Levels.LevelList[1].IsLocked = false;
		string shown = Do("tap ButtonPlay", "wait 1.5", "tap ButtonWorld(Clone)", "wait 1.5", "show");
		Assert.Equal(15, Count(shown, "button ButtonLevel(Clone)"));
		Assert.Equal(13, Count(shown, "button ButtonLevel(Clone) (not interactable)"));
		Assert.Contains("text TextLevelNo: 2", shown);
		Assert.DoesNotContain("text TextLevelNo: 3", shown);
		Assert.Equal(2, Count(shown, "StarOn"));
		Assert.Equal(4, Count(shown, "StarOff"));
		Assert.Contains("text TextStars: 2/45", shown);
		Assert.Contains("is not interactable", Do("tap ButtonLevel(Clone)#3"));
		Assert.Contains("[Scene] WorldSelection", Do("tap ButtonBack", "wait 1.5"));

		// The second level goes through the Loading scene, which shows a non-empty tip, and four
		// seconds later lands in Level1_2 with id 1.
		string loading = Do("tap ButtonWorld(Clone)", "wait 1.5", "tap ButtonLevel(Clone)#2", "wait 1", "show");
		Assert.Equal("Loading", Host.ActiveScene);
		string tip = Regex.Match(loading, "text TextTip: (.+)").Groups[1].Value.Trim();
		Assert.NotEmpty(tip);
		Do("wait 4");
		Assert.Equal("Level1_2", Host.ActiveScene);
		Assert.Equal(1, LevelManager.Instance.SelectedLevelId);
		NoErrors();
	}

	[Fact]
	public void CarSelectionSwipesBuysWithGemsAndPlaysTheChosenCar()
	{
		Menu();
		SetKey(EKeys.KEY_TOTAL_GEMS, 30);
		// Two right swipes from the first car leave exactly one tween live on it 0.3 s later;
		// DOKill returns how many tweens it killed, here 1.
		Do("tap ButtonCarSelection", "wait 1.5", "swipe right", "swipe right", "wait 0.3");
		Assert.Equal(1, GameObject.Find("Car0(Clone)").transform.DOKill());
		string shown = Do("swipe left", "show");
		Assert.Contains("text TextCarName: City Hatch", shown);
		Assert.Contains("text TextCarGemPrice: 20", shown);
		// Buying the 20-gem car out of 30 leaves 10, unlocks car 1 and offers Play.
		shown = Do("tap ButtonGem", "show");
		Assert.Contains("text TextGems: 10", shown);
		Assert.Contains("button ButtonPlay", shown);
		Assert.False(LevelManager.Instance.GetCarInfo(1).IsLocked);

		Assert.Contains("text TextCarName: Pickup", Do("swipe left", "show"));
		// With 10 gems left, buying Pickup brings up a prompt: No closes it without spending, and
		// Yes leads to the store scene.
		Assert.Contains("button ButtonNo", Do("tap ButtonGem", "show"));
		Assert.DoesNotContain("button ButtonNo", Do("tap ButtonNo", "show"));
		Assert.Equal("10", Key(EKeys.KEY_TOTAL_GEMS));
		Assert.Contains("[Scene] InApp", Do("tap ButtonGem", "tap ButtonYes", "wait 1.5"));

		// Reopening car selection after Back shows Rusty Sedan again, so browsing alone keeps no
		// car, while Play after a swipe saves car 1.
		Do("key escape", "wait 1.5", "tap ButtonCarSelection", "wait 1.5", "tap ButtonBack", "wait 1.5");
		Assert.Equal("MainMenu", Host.ActiveScene);
		Assert.Contains("text TextCarName: Rusty Sedan", Do("tap ButtonCarSelection", "wait 1.5", "show"));
		Assert.Contains("[Scene] WorldSelection", Do("swipe left", "tap ButtonPlay", "wait 1.5"));
		Assert.Equal("1", Key(EKeys.KEY_SELECTED_CAR));
		NoErrors();
	}

	[Fact]
	public void TheStoreShowsPricesAndTheBillingServiceGrantsNothingUnpaid()
	{
		Menu();
		string shown = Do("tap ButtonStore", "wait 1.5", "show");
		Assert.Contains("text TextPriceNoAds: $1.99", shown);
		Assert.Contains("text TextPriceGems3: $9.99", shown);
		// Offline, the purchase is refused with a message. Online but with no approval set, both
		// purchases are declined and nothing is granted.
		Assert.Contains("text TextMessage: No Internet Connection", Do("net off", "tap ButtonGems1", "show"));
		Assert.Contains("PaymentDeclined", Do("tap ButtonOk", "net on", "tap ButtonGems1", "tap ButtonNoAds"));
		Assert.Equal("0", Key(EKeys.KEY_TOTAL_GEMS));
		Assert.True(Flag(EKeys.KEY_SHOW_ADS));

		// Approve is static and shared by every test, so it is reset in finally even if the
		// purchase throws.
		StoreStandIn.Approve = p => true;
		try
		{
			Do("tap ButtonNoAds");
		}
		finally
		{
			StoreStandIn.Approve = null;
		}
		// The approved no-ads purchase clears the ads flag, and a second attempt is refused as
		// already owned.
		Assert.False(Flag(EKeys.KEY_SHOW_ADS));
		Assert.Contains("text TextMessage: You Already Own the Product", Do("tap ButtonNoAds", "show"));
		Do("tap ButtonOk");
		Assert.Contains("[Scene] MainMenu", Do("tap ButtonBack", "wait 1.5"));
		string restoring = Do("tap ButtonStore", "wait 1.5", "tap ButtonRestore", "show");
		Assert.Contains("[IAP] Restore: nothing to restore", restoring);
		Assert.Contains("text TextRestoreMessage: Restoring Purchases", restoring);
		Assert.Contains("text TextRestoreMessage: Restore Done", Do("wait 1", "show"));
		Assert.False(Flag(EKeys.KEY_SHOW_ADS));
		Assert.DoesNotContain("TextRestoreMessage", Do("wait 2", "show"));
		NoErrors();
	}

	[Fact]
	public void TheFpsCounterShowsAndPushAndInstallTrackingStart()
	{
		// The fps text has two decimals. Install tracking measures one session at start and
		// another when focus comes back.
		string shown = Menu() + Do("show");
		Assert.Matches("text TextFps: Fps: [0-9]+\\.[0-9]{2}", shown);
		Assert.Contains("[OneSignal] Init", Host.Output.ToString());
		Assert.Contains("[MAT] Init", Host.Output.ToString());
		Assert.Equal(1, Count(Host.Output.ToString(), "[MAT] MeasureSession"));
		Assert.Contains("[MAT] MeasureSession", Do("focus off", "focus on"));
		NoErrors();
	}
}
