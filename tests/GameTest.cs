using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the player in a fresh folder and drives it with the player's commands.
public abstract class GameTest : IDisposable
{
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("REFERRAL_BACKEND_DIR", Path.Combine(dir, "referral"));
		Host.Echo = false;
	}

	// Starts (or restarts) the game on a device, a folder of its own.
	protected void Start(string device = "device")
	{
		Game.Start(Path.Combine(dir, device));
	}

	// Runs the commands and returns what was printed meanwhile.
	protected string Do(params string[] commands)
	{
		int mark = Host.Output.Length;
		foreach (string c in commands)
			Commands.Execute(c);
		return Host.Output.ToString(mark, Host.Output.Length - mark);
	}

	protected static void NoErrors()
	{
		Assert.Empty(Host.Errors);
	}

	public void Dispose()
	{
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}
}
