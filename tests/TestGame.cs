using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the host does, with its own save folder, and keeps what it prints.</summary>
public static class TestGame
{
	static StringWriter output = new StringWriter();

	/// <summary>This run's folder of saves, the user's own.</summary>
	static readonly string saves = Directory.CreateTempSubdirectory("game-tests-").FullName;

	/// <summary>Everything printed since the start.</summary>
	public static string Output { get { return output.ToString(); } }

	/// <summary>A new start at Splash, as the host's; keepSave starts again on the last run's save.</summary>
	public static void Start(bool keepSave = false, int width = 1280, int height = 720)
	{
		if (!keepSave)
			Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(saves, Guid.NewGuid().ToString("N")));
		output = new StringWriter();
		Console.SetOut(output);
		Host.Boot(width, height);
	}

	/// <summary>Runs host commands, as typed.</summary>
	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Run(command);
	}

	public static PlayerData Player { get { return GameManager.Instance._playerData; } }

	/// <summary>The chosen language's text for a key.</summary>
	public static string Text(string key) { return LanguageManager.Instance.GetText(key); }

	public static GameObject Find(string name) { return EngineHost.FindAny(name); }
}
