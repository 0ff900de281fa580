using System;
using UnityEngine;
using UnityEngine.Purchasing;

// The loader, the first scene: the persistent managers in the order they were laid out, then GameLoaderController.
public static class LoaderScene
{
	static readonly string[] productIds = { "com.example.getaway.noads", "com.example.getaway.gems1", "com.example.getaway.gems2", "com.example.getaway.gems3" };
	static readonly string[] prices = { "$1.99", "$0.99", "$4.99", "$9.99" };

	public static void Register()
	{
		Host.RegisterScene(Game.LoaderScene, Create);
	}

	static T Manager<T>(string name, string tag = null) where T : Component
	{
		return Build.Obj(name, null, tag).AddComponent<T>();
	}

	static void Create()
	{
		Manager<PlayerPrefsPlus>("PlayerPrefsPlus");
		Manager<EventManager>("EventManager");
		Manager<GameManager>("GameManager");

		LevelManager levels = Manager<LevelManager>("LevelManager");
		Build.Set(levels, "worldAsset", Assets.Worlds);
		Build.Set(levels, "levelAsset", Assets.Levels);
		Build.Set(levels, "carAsset", Assets.Cars);

		GameObject fade = Build.UI("Fader", null);
		fade.AddComponent<Canvas>();
		Fader fader = fade.AddComponent<Fader>();
		Build.Set(fader, "fadeImage", Build.Image("ImageFade", fade.transform));
		Build.Set(fader, "fadeColor", Color.black);
		Build.Set(fader, "fadeSpeed", 0.5f);

		SoundManager sound = Manager<SoundManager>("SoundManager");
		AudioSource[] sources = new AudioSource[3];
		for (int i = 0; i < sources.Length; i++)
			sources[i] = sound.gameObject.AddComponent<AudioSource>();
		Build.Set(sound, "sfxSourceRef", sources);
		Build.Set(sound, "musicSourceRef", sound.gameObject.AddComponent<AudioSource>());
		Build.Set(sound, "sfxClips", Array.ConvertAll((EGameSfx[])Enum.GetValues(typeof(EGameSfx)), s => Build.Clip(s.ToString(), 0.5f)));
		Build.Set(sound, "musicClips", Array.ConvertAll((EGameMusic[])Enum.GetValues(typeof(EGameMusic)), m => Build.Clip(m.ToString(), 60f)));

		Manager<InternetReachability>("InternetReachability");
		Build.Set(Manager<UnityAdController>("UnityAdController"), "gameId", "1000000");

		UnityIAPManager iap = Manager<UnityIAPManager>("UnityIAPManager", "IAPManager");
		Build.Set(iap, "productIds", productIds);
		Build.Set(iap, "productGems", new int[] { 0, 100, 500, 1200 });
		StoreStandIn.Catalogue.Clear();
		for (int i = 0; i < productIds.Length; i++)
			StoreStandIn.Catalogue[productIds[i]] = prices[i];

		Manager<ReferralManager>("ReferralManager");

		FacebookManager facebook = Manager<FacebookManager>("FacebookManager");
		Build.Set(facebook, "GameTitle", "The Getaway");
		Build.Set(facebook, "Caption", "Break out, grab the car, reach the hideout.");

		OneSignalNotification push = Manager<OneSignalNotification>("OneSignalNotification");
		Build.Set(push, "AppId", "onesignal-app-id");
		Build.Set(push, "ProjectNumber", "100000000000");

		MatTracking tracking = Manager<MatTracking>("MatTracking");
		Build.Set(tracking, "AdvertiserId", "100000");
		Build.Set(tracking, "ConversionKey", "mat-conversion-key");

		Manager<GoogleAnalyticsV4>("GoogleAnalytics", "GoogleAnalytics");

		GameObject hud = Build.UI("HUDFps", null);
		hud.AddComponent<Canvas>();
		hud.AddComponent<HUDFps>().FPSText = Build.Text("TextFps", hud.transform);

		Manager<GameLoaderController>("GameLoaderController");
	}
}
