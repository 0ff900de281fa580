using System;
using UnityEngine;

// Unity's player, as far as the scripts need it: starts the first scene and runs frames while it reads commands.
public static class Program
{
	public static void Main(string[] args)
	{
		Game.Start(Game.DefaultDataPath());
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
			if (!Commands.Execute(line))
				break;
	}
}
