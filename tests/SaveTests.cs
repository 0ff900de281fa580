/*
 * Checks that values written through PlayerPrefsPlus are read back by a new instance built over
 * the same prefs path, and how saved progress is set up and kept after Start. NewPrefs resets the
 * host and loads a scene that adds a fresh PlayerPrefsPlus, so two calls in one test share
 * storage. The other tests call Start, wait half a second, and then read LevelManager.Instance.
 * They then change locks, stars or the stored version, and check what UnlockNextLevel or a second
 * Start leaves behind.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Saved values and a player's progress: PlayerPrefsPlus, GameManager's first launch, LevelManager's unlocking.
public class SaveTests : GameTest
{
	PlayerPrefsPlus NewPrefs()
	{
		// Every call uses the same path under dir, which is what lets the second instance see the
		// first's values.
		Host.Reset(System.IO.Path.Combine(dir, "prefs"));
		Host.RegisterScene("Prefs", () => Build.Obj("PlayerPrefsPlus").AddComponent<PlayerPrefsPlus>());
		Host.LoadScene("Prefs");
		return PlayerPrefsPlus.Instance;
	}

	[Fact]
	public void SavedValuesSurviveANewPlayerPrefsPlus()
	{
		PlayerPrefsPlus prefs = NewPrefs();
		prefs.SetString("s", "text");
		prefs.SetInt("i", 42);
		prefs.SetFloat("f", 1.5f);
		prefs.SetBool("b", true);
		prefs.SetObject("o", new List<int> { 1, 2, 3 });

		prefs = NewPrefs();
		Assert.Equal("text", prefs.GetString("s"));
		Assert.Equal(42, prefs.GetInt("i"));
		Assert.Equal(1.5f, prefs.GetFloat("f"));
		Assert.True(prefs.GetBool("b"));
		Assert.Equal(new List<int> { 1, 2, 3 }, prefs.GetObject("o"));
		Assert.Equal(string.Empty, prefs.GetString("missing"));
		Assert.Equal(0, prefs.GetInt("missing"));
		Assert.False(prefs.GetBool("missing"));
		Assert.Null(prefs.GetObject("missing"));
	}

	/// <summary>
	/// Takes a global level index; the tests treat world 1's first level as index 15, so a world
	/// holds ids 0 to 14.
	/// </summary>
	static bool LevelLocked(int level) { return LevelManager.Instance.GetLevelInfo(level).IsLocked; }

	[Fact]
	public void FirstLaunchResetsANewPlayerAndOnlyBumpsAnOldPlayersVersion()
	{
		Start();
		Do("wait 0.5");
		LevelManager levels = LevelManager.Instance;
		Assert.False(levels.GetWorldInfo(0).IsLocked);
		Assert.True(levels.GetWorldInfo(1).IsLocked && levels.GetWorldInfo(2).IsLocked);
		Assert.False(levels.GetCarInfo(0).IsLocked);
		Assert.True(levels.GetCarInfo(1).IsLocked && levels.GetCarInfo(9).IsLocked);
		Assert.False(LevelLocked(0));
		Assert.True(LevelLocked(1) && LevelLocked(14));
		Assert.Equal(1112, PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_VERSION.ToString()));

		levels.GetLevelInfo(1).IsLocked = false;
		PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GEMS.ToString(), 7);
		// 1000 is below 1112, so the second Start should raise only the version and keep the gems
		// and level 1 unlocked.
		PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_VERSION.ToString(), 1000);
		Start();
		Do("wait 0.5");
		Assert.Equal(1112, PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_VERSION.ToString()));
		Assert.Equal(7, PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString()));
		Assert.False(LevelLocked(1));
		Assert.True(LevelLocked(2));
		NoErrors();
	}

	[Fact]
	public void UnlockNextLevelStaysInTheWorldWhileTheNextIsNotAvailable()
	{
		Start();
		Do("wait 0.5");
		LevelManager levels = LevelManager.Instance;
		levels.SelectedLevelId = 3;
		levels.UnlockNextLevel();
		Assert.Equal(0, levels.NextWorldId);
		Assert.Equal(4, levels.NextLevelId);
		Assert.False(LevelLocked(4));

		// 14 is world 0's last level, so the next stays 14 while world 1 is unavailable.
		levels.SelectedLevelId = 14;
		levels.UnlockNextLevel();
		Assert.Equal(0, levels.NextWorldId);
		Assert.Equal(14, levels.NextLevelId);
		Assert.True(levels.GetWorldInfo(1).IsLocked);

		levels.GetWorldInfo(1).IsAvailable = true;
		// Total stars equal to starsToUnlock, plus availability, lets world 1 unlock, and next
		// moves to world 1, level 0, which is index 15.
		PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_STARS.ToString(), levels.GetWorldInfo(1).starsToUnlock);
		levels.UnlockNextLevel();
		Assert.Equal(1, levels.NextWorldId);
		Assert.Equal(0, levels.NextLevelId);
		Assert.False(levels.GetWorldInfo(1).IsLocked);
		Assert.False(LevelLocked(15));

		levels.GetWorldInfo(2).IsAvailable = true;
		levels.GetWorldInfo(2).IsLocked = false;
		// SelectedLevelId is still 14, so the next stays 14 in world 2 and index 30 remains
		// locked.
		levels.SelectedWorldId = 2;
		levels.UnlockNextLevel();
		Assert.Equal(2, levels.NextWorldId);
		Assert.Equal(14, levels.NextLevelId);
		Assert.True(LevelLocked(30));
		NoErrors();
	}
}
