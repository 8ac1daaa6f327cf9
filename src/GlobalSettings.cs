/*
 * Public tuning values for player speed, jumping and stumbling, camera wobble, coin pickup radii,
 * powerup chance and road theme switching, which Unity shows as editable component fields.
 */
using UnityEngine;
using ES2Types;


public class GlobalSettings : MonoBehaviour
{
	public float playerSpeedStart = 1.5f;
	public float playerSpeedMax = 2.0f;
	public float playerBoostingSpeed = 2.1f;
	public float playerSpeedIncrement = 0.0025f;
	public float playerTiltSensitivity = 0.1f;
	
	public float playerSpeedJump = 2.25f;
	public float playerSpeedDuck = 1.0f;
	public float playerSpeedStumble = 2.0f;
	public float playerStumbleSlowFactor = 2.0f;
	
	public float playerCameraWobbleFactor;
	public float coinCollectDistance = 0.1024f;
	/// <summary>
	/// The magnet radius is twice the normal coin radius.
	/// </summary>
	public float coinMagnetCollectDistance = 0.2048f;
	
	public float powerupAppearChance = 0.25f;
	public int roadDistancePerCell = 10;
	public int numCellsToSwitchTheme = 100;
}
