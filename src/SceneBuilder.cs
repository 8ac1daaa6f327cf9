using UnityEngine;

/// <summary>
/// Builds the game's scene: its objects, their components and the values an inspector would hold.
/// Art is blank placeholders.
/// </summary>
public static partial class SceneBuilder
{
	public static void Build()
	{
		Engine.BeginLoad();
		Engine.EndLoad();
	}
}
