public static class LevelScene
{
	public static void Register() { }
}
