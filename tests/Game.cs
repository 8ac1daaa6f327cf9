using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
	/// <summary>The run's one prefs file, removed when the tests end.</summary>
	public static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Environment.ProcessId + ".prefs");
	static bool _prepared;

	static Game()
	{
		Environment.SetEnvironmentVariable("UNITY_PREFS", prefsFile);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => File.Delete(prefsFile);
	}

	/// <summary>Fresh prefs; the next Start keeps what the test saves before it.</summary>
	public static void FreshPrefs()
	{
		_prepared = true;
		File.Delete(prefsFile);
		PlayerPrefs.Load();
	}

	/// <summary>Starts the game on a fresh prefs file, on the one FreshPrefs prepared, or on the last
	/// one to restart it.</summary>
	public static void Start(bool keepPrefs = false, int seed = 1)
	{
		// The game formats numbers by the culture; the tests read them as the invariant one writes.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Engine.Unload();
		foreach (FieldInfo f in StaticEvents()) f.SetValue(null, null);
		if (keepPrefs || _prepared) PlayerPrefs.Load();
		else FreshPrefs();
		_prepared = false;
		UnityEngine.Random.seed = seed;
		SceneBuilder.Build();
		RoadTutorialController.LatestTutorialTriggered = PlayerData.currentRoadTutorialProgress;
	}

	/// <summary>The game's static delegate fields: its static events among them.</summary>
	public static IEnumerable<FieldInfo> StaticEvents()
	{
		return typeof(GameStart).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType));
	}

	/// <summary>Types the commands, one a line, and returns what the console printed.</summary>
	public static string Type(string commands)
	{
		StringWriter output = new StringWriter();
		Host.Run(new StringReader(commands), output);
		return output.ToString();
	}

	/// <summary>Moves on from the cell to the next as a runner does, taking the side with the lower
	/// heading at a T-junction, whose two branches are both built and the one not taken released;
	/// the cell is marked visited, the cells behind released and the road extended ahead.</summary>
	public static RoadCell Step(RoadController road, RoadCell current)
	{
		RoadCell.cellDirection exit = RoadCell.getExitDirection(current.direction, current.direction);
		Vector3 expected = RoadCell.GetRelativeMeshPosition(current);
		RoadCell[] branches = null;
		if (current.type == RoadCell.cellType.T_Tile)
		{
			branches = new[] { current.neighbourN, current.neighbourS, current.neighbourE, current.neighbourW }
				.Where(n => n != null && n.position != current.position - RoadCell.getDirectionVector(current.direction) * RoadCell.cellLength).ToArray();
			Assert.Equal(2, branches.Length);
			exit = current.direction == RoadCell.cellDirection.north_T || current.direction == RoadCell.cellDirection.south_T ? RoadCell.cellDirection.east : RoadCell.cellDirection.north;
			expected = RoadCell.GetRelativeMeshPositionT(current, exit);
			road.markBranchVisited(current, exit);
		}
		RoadCell next = exit == RoadCell.cellDirection.north ? current.neighbourN : exit == RoadCell.cellDirection.south ? current.neighbourS
			: exit == RoadCell.cellDirection.east ? current.neighbourE : current.neighbourW;
		Assert.NotNull(next);
		Assert.Equal(expected, next.position);
		current.visited = true;
		current.current = false;
		next.current = true;
		road.releaseCells(next);
		if (branches != null) Assert.False(branches.Single(b => b != next).inUse);
		Extend(road);
		return next;
	}

	/// <summary>Lays the road until six cells lie ahead.</summary>
	public static void Extend(RoadController road)
	{
		for (int i = 0; i < 20 && road.roadCells.Count(c => c.inUse && !c.visited) < 6; i++) road.createRandomCell();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}
}
