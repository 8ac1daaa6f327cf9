using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene in code, as a Unity scene and its prefabs would hold it, and hands
/// over to the host's console loop.
/// </summary>
public static class GameStart
{
	public static void Main(string[] args)
	{
		SceneBuilder.Build();
		Host.Run(Console.In, Console.Out);
	}
}
