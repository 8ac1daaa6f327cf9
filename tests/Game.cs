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
	static bool _prepared;

	/// <summary>A new prefs file; the next Start keeps what the test saves in it before.</summary>
	public static void FreshPrefs()
	{
		_prepared = true;
		prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		Environment.SetEnvironmentVariable("UNITY_PREFS", prefsFile);
		PlayerPrefs.Load();
	}

	/// <summary>Starts the game on a fresh prefs file, on the one FreshPrefs prepared, or on the last
	/// one to restart it.</summary>
	public static void Start(bool keepPrefs = false, int seed = 1)
	{
		// The game formats numbers by the culture; the tests read them as the invariant one writes.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Engine.Unload();
		foreach (Type t in typeof(GameStart).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		if (keepPrefs || _prepared) PlayerPrefs.Load();
		else FreshPrefs();
		_prepared = false;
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
