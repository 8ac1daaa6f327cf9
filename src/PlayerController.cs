using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The runner.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public enum playerCharacters
	{
		hamster,
		lizard,
		panda,
		rabbit,
		penguin_xmas,
		penguin
	}
	
	public enum playerAction
	{
		running,
		jumping,
		sliding,
		dead
	}
	
	public enum playerEventType
	{
		stateChange,
		playerStumbled,
		playerDied
	}
	
	public enum playerCollisionResult
	{
		none,
		noJumpGap,
		noJumpGapAlmost,
		NoJumpGapOnlyJust,
		noJumpObstacle,
		noDuck,
		noLean,
		noLeanStumble,
		noTurn,
		hitBomb,
		caughtByMonster
	}
	
	public delegate void PlayerEventHandler(playerEventType eventType, PlayerController player);
	public static event PlayerEventHandler PlayerEvent;
	
	/// <summary>
	/// The runner's body rides this high above the road's tiles, where PowerupsController floats
	/// the power-ups.
	/// </summary>
	public const float runHeight = 2f;
	
	public GameController gameController;
	public Transform rootTransform;
	public List<AnimationClip> clipsActivated;
	public List<AnimationClip> clipsIdle;
	
	public RoadCell currentCell;
	public float cellProgress;
	public playerAction currentAction;
	public float tilt;
	public bool isInvisible;
	public bool isBoosting;
	public bool magnetActive;
	public float distanceTravelled;
	
	public void killPlayer(playerCollisionResult result)
	{
	}
	
	public void enableHelmet(bool b)
	{
	}
	
	public void enableBoots(bool b)
	{
	}
	
	public void enableShield(bool b)
	{
	}
	
	public void enableWings(bool b)
	{
	}
	
	public void checkAndEnableUpgrades()
	{
	}
	
	public void playRandomAnimation(List<AnimationClip> clips)
	{
	}
	
	public void playRandomAnimationQueued(List<AnimationClip> clips)
	{
	}
}
