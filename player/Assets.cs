public static class Assets
{
	public static void Create() { }
}
