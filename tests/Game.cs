using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as GameStart does, on a fresh prefs file, and types commands into its console
/// loop. The scene of the test before is unloaded and the game's static events are emptied, as a
/// new process would have them.
/// </summary>
public static class Game
{
	public static string prefsFile;

	public static void FreshPrefs()
	{
		prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		Environment.SetEnvironmentVariable("UNITY_PREFS", prefsFile);
		PlayerPrefs.Load();
	}

	/// <summary>Starts the game on a fresh prefs file, or on the last one to restart it.</summary>
	public static void Start(bool keepPrefs = false, int seed = 1)
	{
		Engine.Unload();
		foreach (Type t in typeof(GameStart).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		if (keepPrefs) PlayerPrefs.Load();
		else FreshPrefs();
		UnityEngine.Random.seed = seed;
		SceneBuilder.Build();
		RoadTutorialController.LatestTutorialTriggered = PlayerData.currentRoadTutorialProgress;
	}

	/// <summary>Types the commands, one a line, and returns what the console printed.</summary>
	public static string Type(string commands)
	{
		StringWriter output = new StringWriter();
		Host.Run(new StringReader(commands), output);
		return output.ToString();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}
}
