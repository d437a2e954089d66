using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game booted once in the test process, as example/ boots it, for tests that need a call that
/// no command makes. It starts from a save at level 2 (the main menu); each test sets up the state
/// it relies on.
/// </summary>
public static class InProcessGame
{
	static bool sBooted;

	public static void Boot()
	{
		if (!sBooted)
		{
			sBooted = true;
			PlayerPrefs.SetString("hoopPlayerData", "{\"curLevel\":2}");
			Program.Boot();
		}
	}

	/// <summary>
	/// Runs commands as the start does; what they, the plugin and the engine log print.
	/// </summary>
	public static string Run(params string[] commands)
	{
		return Capture(w => { foreach (string c in commands) w.Write(Program.Execute(c)); });
	}

	public static string Capture(Action<TextWriter> action)
	{
		Boot();
		TextWriter oldOut = Console.Out, oldError = Console.Error;
		var sw = new StringWriter();
		Console.SetOut(sw);
		Console.SetError(sw);
		try
		{
			action(sw);
		}
		finally
		{
			Console.SetOut(oldOut);
			Console.SetError(oldError);
		}
		return sw.ToString();
	}

	/// <summary>
	/// A message from the plugin to the game's listener object, sent on the next frame.
	/// </summary>
	public static string Message(string method, string message)
	{
		com.unity3d.player.UnityPlayer.UnitySendMessage(PlatformMessageListener.OBJ_NAME, method, message);
		return Run("wait 0.02");
	}
}
