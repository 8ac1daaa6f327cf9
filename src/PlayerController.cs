using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The runner. While the game is playing it runs along the road cell by cell, jumps, slides,
/// turns at corners and T-junctions and leans with the device's tilt; each frame it raises
/// PlayerEvent with stateChange so that coins, bombs, power-ups and the chaser check it. The
/// character store's previews are PlayerControllers too: they only show gear and animations.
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
		playerStumbled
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
	
	#region INSPECTOR VARIABLES
	public GameController gameController;
	public Transform rootTransform;
	public GameObject go_helmet;
	public GameObject go_boots;
	public GameObject go_shield;
	public GameObject go_wings;
	public List<AnimationClip> clipsRun;
	public List<AnimationClip> clipsJump;
	public List<AnimationClip> clipsSlide;
	public List<AnimationClip> clipsStumble;
	public List<AnimationClip> clipsDeath;
	public List<AnimationClip> clipsActivated;
	public List<AnimationClip> clipsIdle;
	// How far a full tilt leans the runner from the middle of the road.
	public float leanDistance = 0.5f;
	// Cells the road is laid ahead of the runner.
	public int cellsAhead = 6;
	// A power-up lasts powerupTime plus powerupTimePerLevel for each level of its upgrade.
	public float powerupTime = 5f;
	public float powerupTimePerLevel = 2f;
	public float shortInvisibleTime = 3f;
	// Coins a mega coin gives for each level of its upgrade.
	public int megaCoinsPerLevel = 50;
	#endregion
	
	#region RUN STATE
	public RoadCell currentCell;
	public float cellProgress;
	public playerAction currentAction;
	public float tilt;
	public bool isInvisible;
	public bool isBoosting;
	public bool magnetActive;
	public float distanceTravelled;
	public RoadCell.cellDirection currentDirection;
	public RoadCell.cellDirection pendingDirection;
	public playerCollisionResult deathCause;
	#endregion
	
	#region INTERNAL VARIABLES
	private float _speed;
	// Runs from 1 down to -1 through a jump, as the chaser's does; -1 or less is not jumping.
	private float _jump = -1;
	private float _duck;
	private float _stumbleTime;
	// Cells a turn swipe stays pending before it is dropped.
	private int _pendingCells;
	private RoadCell _turnChecked;
	#endregion
	
	#region CORE
	void Start()
	{
		InputController.InputEvent += onInput;
		PowerupsController.PowerupEvent += powerupEvent;
		configureAnimations();
		playRandomAnimation(clipsIdle);
	}
	
	void OnDestroy()
	{
		InputController.InputEvent -= onInput;
		PowerupsController.PowerupEvent -= powerupEvent;
	}
	
	bool isRunner
	{
		get { return gameController != null && gameController.playerController == this; }
	}
	
	/// <summary>
	/// Stands the runner at the start of the freshly reset road.
	/// </summary>
	public void reset()
	{
		currentCell = gameController.road.roadCells[0];
		currentCell.current = true;
		cellProgress = 0;
		currentDirection = RoadCell.cellDirection.north;
		pendingDirection = RoadCell.cellDirection.north;
		currentAction = playerAction.running;
		deathCause = playerCollisionResult.none;
		_speed = gameController.globalSettings.playerSpeedStart;
		_jump = -1;
		_duck = 0;
		_stumbleTime = 0;
		_pendingCells = 0;
		_turnChecked = null;
		tilt = 0;
		isInvisible = false;
		isBoosting = false;
		magnetActive = false;
		distanceTravelled = 0;
		enableWings(false);
		checkAndEnableUpgrades();
		extendRoad();
		updateTransform();
		playRandomAnimation(clipsRun);
	}
	
	/// <summary>
	/// Brings the dead runner back to life at the start of the cell it fell on, running.
	/// </summary>
	public void resume()
	{
		cellProgress = 0;
		pendingDirection = currentDirection;
		currentAction = playerAction.running;
		deathCause = playerCollisionResult.none;
		_jump = -1;
		_duck = 0;
		_stumbleTime = 0;
		_turnChecked = null;
		updateTransform();
		playRandomAnimation(clipsRun);
	}
	
	void Update()
	{
		if(!isRunner || !gameController.roadInitialised || gameController.currentGameState != GameController.gameState.playing)
			return;
		if(currentAction == playerAction.dead)
			return;
		run(Time.deltaTime);
	}
	
	void run(float dt)
	{
		GlobalSettings gs = gameController.globalSettings;
		float speed = isBoosting ? gs.playerBoostingSpeed : _speed;
		if(_stumbleTime > 0)
		{
			_stumbleTime -= dt;
			speed /= gs.playerStumbleSlowFactor;
		}
		
		// Speed is in cells a second.
		cellProgress += speed * dt;
		distanceTravelled += speed * dt * gs.roadDistancePerCell;
		while(cellProgress >= 1f)
		{
			if(!advanceCell())
			{
				cellProgress = 1f;
				break;
			}
			cellProgress -= 1f;
		}
		
		if(_jump > -1)
		{
			_jump -= dt * gs.playerSpeedJump;
		}
		if(_duck > 0)
		{
			_duck -= dt * gs.playerSpeedDuck;
		}
		if(currentAction != playerAction.running && _jump <= -1 && _duck <= 0)
		{
			currentAction = playerAction.running;
			playRandomAnimation(clipsRun);
		}
		
		tilt = Mathf.Clamp(Input.acceleration.x * PlayerData.settingsSensitivity, -1f, 1f);
		
		checkTurn();
		if(currentAction == playerAction.dead) return;
		updateTransform();
		
		if(currentCell.cellCollider != null)
		{
			handleCollision(currentCell.cellCollider.getCollisionResult(this));
			if(currentAction == playerAction.dead) return;
		}
		
		if(PlayerEvent != null)
		{
			PlayerEvent(playerEventType.stateChange, this);
		}
	}
	
	void updateTransform()
	{
		transform.rotation = currentCell.getCellProgressRotation(cellProgress, currentDirection, pendingDirection);
		transform.position = currentCell.getCellProgressPosition(cellProgress, currentDirection, pendingDirection)
			+ Vector3.up * runHeight + transform.right * (tilt * leanDistance);
		if(_jump > -1)
		{
			transform.Translate(Vector3.up * (1 - _jump * _jump));
		}
	}
	#endregion
	
	#region ROAD
	/// <summary>
	/// Moves on to the cell past the current one's exit, releases the cells behind and lays the
	/// road ahead. False when the road ahead is not there yet.
	/// </summary>
	bool advanceCell()
	{
		RoadCell.cellDirection exit = RoadCell.getExitDirection(currentCell.direction, pendingDirection);
		RoadCell next = getNeighbour(currentCell, exit);
		if(next == null) return false;
		
		currentCell.visited = true;
		currentCell.current = false;
		next.current = true;
		currentCell = next;
		currentDirection = exit;
		
		// A turn swipe that found no corner is dropped after two cells.
		if(pendingDirection != currentDirection && --_pendingCells <= 0)
		{
			pendingDirection = currentDirection;
		}
		
		GlobalSettings gs = gameController.globalSettings;
		_speed = Mathf.Min(_speed + gs.playerSpeedIncrement, gs.playerSpeedMax);
		
		gameController.road.releaseCells(currentCell);
		extendRoad();
		return true;
	}
	
	void extendRoad()
	{
		RoadController road = gameController.road;
		for(int i = 0; i < 20 && road.roadCells.FindAll(c => c.inUse && !c.visited).Count < cellsAhead; i++)
		{
			road.createRandomCell();
		}
	}
	
	static RoadCell getNeighbour(RoadCell cell, RoadCell.cellDirection dir)
	{
		switch(dir)
		{
			case RoadCell.cellDirection.north: return cell.neighbourN;
			case RoadCell.cellDirection.south: return cell.neighbourS;
			case RoadCell.cellDirection.east: return cell.neighbourE;
			case RoadCell.cellDirection.west: return cell.neighbourW;
			default: return null;
		}
	}
	
	/// <summary>
	/// Halfway through a corner the runner must have turned its way; halfway through a T-junction
	/// it must have chosen a side, and that branch is kept.
	/// </summary>
	void checkTurn()
	{
		if(cellProgress < 0.5f || _turnChecked == currentCell) return;
		_turnChecked = currentCell;
		
		RoadCell.cellDirection entry = RoadCell.getEntryDirection(currentCell.direction);
		if(currentCell.type == RoadCell.cellType.L_Tile)
		{
			RoadCell.cellDirection exit = RoadCell.getExitDirection(currentCell.direction, pendingDirection);
			if(exit != entry && pendingDirection != exit)
			{
				killPlayer(playerCollisionResult.noTurn);
			}
		}
		else if(currentCell.type == RoadCell.cellType.T_Tile)
		{
			if(RoadCell.getExitDirection(currentCell.direction, pendingDirection) == entry)
			{
				killPlayer(playerCollisionResult.noTurn);
			}
			else
			{
				gameController.road.markBranchVisited(currentCell, pendingDirection);
				extendRoad();
			}
		}
	}
	#endregion
	
	#region COLLISIONS
	void handleCollision(playerCollisionResult result)
	{
		switch(result)
		{
			case playerCollisionResult.none:
				break;
			case playerCollisionResult.noLeanStumble:
				stumble();
				break;
			case playerCollisionResult.noJumpGapAlmost:
			case playerCollisionResult.NoJumpGapOnlyJust:
				// The gap's far edge trips the runner once a cell.
				if(!currentCell.cellCollider.hasStumbled2)
				{
					currentCell.cellCollider.hasStumbled2 = true;
					stumble();
				}
				break;
			default:
				killPlayer(result);
				break;
		}
	}
	
	void stumble()
	{
		gameController.numStumbles++;
		_stumbleTime = 1f / gameController.globalSettings.playerSpeedStumble;
		playRandomAnimation(clipsStumble);
		playRandomAnimationQueued(clipsRun);
		if(PlayerEvent != null)
		{
			PlayerEvent(playerEventType.playerStumbled, this);
		}
	}
	
	public void killPlayer(playerCollisionResult result)
	{
		if(currentAction == playerAction.dead) return;
		currentAction = playerAction.dead;
		deathCause = result;
		_jump = -1;
		_duck = 0;
		playRandomAnimation(clipsDeath);
		gameController.playerKilled(result);
	}
	#endregion
	
	#region POWER-UPS
	/// <summary>
	/// Gives the runner a collected power-up's effect for a time that grows with its level.
	/// </summary>
	public void powerupEvent(PowerupsController.PowerupType type)
	{
		if(!isRunner) return;
		switch(type)
		{
			case PowerupsController.PowerupType.Boost:
				isBoosting = true;
				enableWings(true);
				restartTimer("endBoost", powerupTime + powerupTimePerLevel * PlayerData.powerupBoost);
				break;
			case PowerupsController.PowerupType.Invisible:
				isInvisible = true;
				restartTimer("endInvisible", powerupTime + powerupTimePerLevel * PlayerData.powerupInvisibility);
				break;
			case PowerupsController.PowerupType.Magnet:
				magnetActive = true;
				restartTimer("endMagnet", powerupTime + powerupTimePerLevel * PlayerData.powerupMagnet);
				break;
			case PowerupsController.PowerupType.MegaCoin:
				gameController.currentCoins += megaCoinsPerLevel * PlayerData.powerupMegaCoin;
				break;
			case PowerupsController.PowerupType.ShortInvisible:
				isInvisible = true;
				restartTimer("endInvisible", shortInvisibleTime);
				return;
		}
		gameController.numPowerupsCollected++;
	}
	
	void restartTimer(string end, float seconds)
	{
		CancelInvoke(end);
		Invoke(end, seconds);
	}
	
	void endBoost()
	{
		isBoosting = false;
		enableWings(false);
	}
	
	void endInvisible()
	{
		isInvisible = false;
	}
	
	void endMagnet()
	{
		magnetActive = false;
	}
	#endregion
	
	#region INPUT
	void onInput(InputController.inputAction action)
	{
		if(!isRunner || gameController.currentGameState != GameController.gameState.playing || currentAction == playerAction.dead)
			return;
		
		switch(action)
		{
			case InputController.inputAction.swipeUp:
				if(_jump <= -1)
				{
					_jump = 1;
					_duck = 0;
					currentAction = playerAction.jumping;
					playRandomAnimation(clipsJump);
				}
				break;
			case InputController.inputAction.swipeDown:
				if(_jump <= -1)
				{
					_duck = 1;
					currentAction = playerAction.sliding;
					playRandomAnimation(clipsSlide);
				}
				break;
			case InputController.inputAction.swipeLeft:
				turn(new RoadCell.cellDirection[] { RoadCell.cellDirection.west, RoadCell.cellDirection.north, RoadCell.cellDirection.east, RoadCell.cellDirection.south });
				break;
			case InputController.inputAction.swipeRight:
				turn(new RoadCell.cellDirection[] { RoadCell.cellDirection.east, RoadCell.cellDirection.south, RoadCell.cellDirection.west, RoadCell.cellDirection.north });
				break;
		}
	}
	
	/// <summary>
	/// Sets the pending direction to the side the swipe names, from a heading of north, east,
	/// south or west in that order.
	/// </summary>
	void turn(RoadCell.cellDirection[] sides)
	{
		pendingDirection = sides[(int)currentDirection];
		_pendingCells = 2;
	}
	#endregion
	
	#region GEAR AND ANIMATIONS
	public void enableHelmet(bool b)
	{
		go_helmet.SetActiveRecursively(b);
	}
	
	public void enableBoots(bool b)
	{
		go_boots.SetActiveRecursively(b);
	}
	
	public void enableShield(bool b)
	{
		go_shield.SetActiveRecursively(b);
	}
	
	public void enableWings(bool b)
	{
		go_wings.SetActiveRecursively(b);
	}
	
	/// <summary>
	/// Shows each gear piece the current character owns (level above 0) and has equipped.
	/// </summary>
	public void checkAndEnableUpgrades()
	{
		enableHelmet(PlayerData.utilsHelmet > 0 && PlayerData.isUtilsHelmetEquipied);
		enableBoots(PlayerData.utilsBoots > 0 && PlayerData.isUtilsBootsEquipied);
		enableShield(PlayerData.utilsShield > 0 && PlayerData.isUtilsShieldEquipied);
	}
	
	public void playRandomAnimation(List<AnimationClip> clips)
	{
		animation.Play(clips[Random.Range(0, clips.Count)].name);
	}
	
	public void playRandomAnimationQueued(List<AnimationClip> clips)
	{
		animation.PlayQueued(clips[Random.Range(0, clips.Count)].name);
	}
	
	void configureAnimations()
	{
		foreach(List<AnimationClip> clips in new List<AnimationClip>[] { clipsRun, clipsIdle })
			foreach(AnimationClip clip in clips) animation[clip.name].wrapMode = WrapMode.Loop;
	}
	#endregion
}
