using System;
using System.IO;
using UnityEngine;

// Starts the game as Unity's player does: the scenes and prefabs registered, the loader scene first.
public static class Game
{
	public const string LoaderScene = "GameLoader";

	// PLAYER_DATA_DIR names the device's storage (PlayerPrefs, the device id).
	public static string DefaultDataPath()
	{
		string dir = Environment.GetEnvironmentVariable("PLAYER_DATA_DIR");
		return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "getaway-player", "device") : dir;
	}

	public static void Start(string dataPath)
	{
		Host.Reset(dataPath);
		Assets.Create();
		Scenes.Register();
		Host.LoadScene(LoaderScene);
	}
}
