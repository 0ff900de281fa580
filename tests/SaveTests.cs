using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Saved values and a player's progress: PlayerPrefsPlus, GameManager's first launch, LevelManager's unlocking.
public class SaveTests : GameTest
{
	PlayerPrefsPlus NewPrefs()
	{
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
}
