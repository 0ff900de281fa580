// The scenes in build order: the loader first, then the menus and the levels.
public static class Scenes
{
	public static void Register()
	{
		LoaderScene.Register();
		MenuScenes.Register();
		LevelScene.Register();
	}
}
