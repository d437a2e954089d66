using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Runs the built example/ as its own process (the game loads its configs once per process) and
/// drives it through standard input and output, as a player at the prompt would.
/// </summary>
public sealed class ExampleProcess : IDisposable
{
	readonly Process mProcess;
	readonly StringBuilder mOutput = new StringBuilder();
	public readonly string PrefsFile;
	public string Boot { get; private set; }

	public ExampleProcess(string prefsFile = null)
	{
		PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".playerprefs");
		var psi = new ProcessStartInfo("dotnet", "Example.dll")
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		psi.Environment["UNITY_PLAYERPREFS_FILE"] = PrefsFile;
		mProcess = Process.Start(psi);
		mProcess.ErrorDataReceived += (s, e) => { };
		mProcess.BeginErrorReadLine();
		Boot = ReadUntilPrompt();
	}

	/// <summary>
	/// A save in the game's own format, as an earlier session leaves it.
	/// </summary>
	public static string SaveAtLevel(int level)
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".playerprefs");
		File.WriteAllText(path, JsonSerializer.Serialize(new System.Collections.Generic.Dictionary<string, string> {
			{ "hoopPlayerData", "{\"curLevel\":" + level + "}" } }));
		return path;
	}

	/// <summary>
	/// Everything the program printed, prompts left out.
	/// </summary>
	public string Output { get { return mOutput.ToString(); } }

	string ReadUntilPrompt()
	{
		var sb = new StringBuilder();
		string line;
		while ((line = mProcess.StandardOutput.ReadLine()) != null && line != ">") sb.AppendLine(line);
		mOutput.Append(sb);
		return sb.ToString();
	}

	public string Send(string command)
	{
		mProcess.StandardInput.WriteLine(command);
		return ReadUntilPrompt();
	}

	public string Screen() { return Send("screen"); }

	/// <summary>
	/// Waits for the segment under the ball to be breakable (or not), then taps; the screen after.
	/// </summary>
	public string TapWhen(bool breakable)
	{
		for (int i = 0; i < 400; i++)
		{
			if (Screen().Contains("under the ball: breakable") == breakable)
			{
				return Send("tap") + Screen();
			}
			Send("wait 0.05");
		}
		throw new Exception("the ball never met that colour");
	}

	/// <summary>
	/// Once the rings have dropped in, breaks the top ring (above level 1 it is a free ring,
	/// breakable all round), then misses.
	/// </summary>
	public string BreakThenMiss()
	{
		Send("wait 1");
		TapWhen(true);
		Send("wait 2");
		return TapWhen(false);
	}

	/// <summary>
	/// Taps on breakable segments until the win view opens.
	/// </summary>
	public string PlayToWin()
	{
		for (int i = 0; i < 100; i++)
		{
			string s = TapWhen(true);
			for (int j = 0; j < 40 && s.Contains("rings left 0") && !s.Contains("UIWinView"); j++) s = Send("wait 0.1") + Screen();
			if (s.Contains("UIWinView")) return s;
		}
		throw new Exception("no win");
	}

	public static int Number(string screen, string pattern)
	{
		Match m = Regex.Match(screen, pattern);
		Assert.True(m.Success, "not on the screen: " + pattern + "\n" + screen);
		return int.Parse(m.Groups[1].Value);
	}

	public void Dispose()
	{
		try
		{
			mProcess.StandardInput.WriteLine("quit");
			if (!mProcess.WaitForExit(10000)) mProcess.Kill();
		}
		catch (Exception) { }
	}
}

/// <summary>
/// The shipped config tables, read as the tests expect them.
/// </summary>
public static class Data
{
	static JsonElement Table(string name)
	{
		return JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Datas/Json", name + ".json"))).RootElement;
	}

	public static string Text(string key, string lang = "en")
	{
		foreach (JsonElement row in Table("LangText").EnumerateArray())
		{
			if (row.GetProperty("key").GetString() == key) return row.GetProperty(lang).GetString();
		}
		throw new ArgumentException(key);
	}

	/// <summary>
	/// The skin that the mission of that type unlocks.
	/// </summary>
	public static int MissionSkin(MISSION_TYPE type)
	{
		foreach (JsonElement row in Table("Mission").EnumerateArray())
		{
			if (row.GetProperty("missionType").GetInt32() == (int)type) return row.GetProperty("ballSkinIndex").GetInt32();
		}
		throw new ArgumentException(type.ToString());
	}

	public static string Colour(int key, string field)
	{
		foreach (JsonElement row in Table("Color").EnumerateArray())
		{
			if (row.GetProperty("key").GetInt32() == key) return "#" + row.GetProperty(field).GetString().ToUpperInvariant();
		}
		throw new ArgumentException(key.ToString());
	}
}
