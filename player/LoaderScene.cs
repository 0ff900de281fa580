public static class LoaderScene
{
	public static void Register() { }
}
