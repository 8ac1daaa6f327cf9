/*
 * Moves a chasing character that trails the player. Each frame it copies the player's cell and
 * progress minus a smoothed lag, reacts to the cell's collider by jumping or ducking, and returns
 * to the run clip when both actions have finished. The only thing that brings it closer is the
 * stumble event: each stumble removes one step of lag, and below half a step it plays the catch
 * clip and kills the player. reset must run before play so that the cell, the lag and the
 * animation settings are in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChaserController : MonoBehaviour 
{
	public enum chaserAction
	{
		running,jumping,sliding,caughtPlayer
	}
	
	#region INSPECTOR VARIABLES
	public GameController gameController;
	public List<AnimationClip> clipsRun;
	public List<AnimationClip> clipsJump;
	public List<AnimationClip> clipsDuck;
	public List<AnimationClip> clipsEatPlayer;
	#endregion
	
	#region PROPERTIES
	private RoadCell.cellDirection _currentDirection;
	public RoadCell.cellDirection currentDirection
	{
		get { return _currentDirection; }
		set { _currentDirection = value;}
	}
	private RoadCell.cellDirection _pendingDirection;
	public RoadCell.cellDirection pendingDirection
	{
		get { return _pendingDirection; }
		set { _pendingDirection = value; }
	}
	private chaserAction _currentAction;
	public chaserAction currentAction
	{
		get { return _currentAction; }
		set { _currentAction = value; }
	}
	private float _cellProgress;
	public float cellProgress
	{
		get { return _cellProgress; }
		set { _cellProgress = value; }
	}
	private RoadCell _currentCell;
	public RoadCell currentCell
	{
		get { return _currentCell; }
		set { _currentCell = value; }
	}	
	#endregion

	#region INTERNAL VARIABLES
	private float _chaserDuck;
	/// <summary>
	/// -1 means not jumping. jump sets this to 1, and updateProgress counts it down by
	/// playerSpeedJump per second until it is -1 or lower.
	/// </summary>
	private float _chaserJump = -1;
	private float _chaserVelocityY;
	/// <summary>
	/// Lag in steps. It starts at 0.3 after reset, creeps toward 2.2, and drops by 1 on each
	/// stumble. _chaserDistanceBehind is this value times 0.25 in cell progress.
	/// </summary>
	private float _chaserStepsBehind;
	private float _chaserDistanceBehind;
	#endregion	
	
	#region CORE
	/// <summary>
	/// Subscribes to the static player event, which OnDestroy leaves.
	/// </summary>
	void Start () 
	{
		configureAnimations();

		PlayerController.PlayerEvent += playerEvent;
		audio.volume = PlayerData.settingsSoundVolume;
		
		
	}
	
	void OnDestroy () 
	{
		PlayerController.PlayerEvent -= playerEvent;
	}
	
	void Update () 
	{ 
		// All four conditions must hold, so the chaser stays frozen until the road and input are
		// initialised and the game is in the playing state.
		if(gameController != null && gameController.roadInitialised && gameController.inputInitialised && gameController.currentGameState == GameController.gameState.playing)
		{
			updateProgress();
		}
		
	}
	
	public void reset()
	{
		StartCoroutine(resetAction());
	}
	
	public IEnumerator resetAction()
	{
		transform.position = new Vector3(0,0.8f,-3);
		configureAnimations();
		// Puts the chaser on the first road cell, just 0.3 steps behind, so an early stumble can
		// catch the player at once.
		_currentCell = gameController.road.roadCells[0];
		_cellProgress = 0;
		_chaserStepsBehind = 0.3f;
		_chaserDistanceBehind = 0;
		currentDirection = RoadCell.cellDirection.north;
		pendingDirection = RoadCell.cellDirection.north;
		transform.rotation = _currentCell.getCellProgressRotation(_cellProgress, currentDirection, pendingDirection);
		currentAction = chaserAction.running;	
		yield return new WaitForSeconds(0.5f);
		// The state can change during the half-second wait, so the run clip is only started if the
		// game is still playing.
		if(gameController.currentGameState == GameController.gameState.playing)
		{
			animation.CrossFade(getRandomAnimation(clipsRun));			
		}

	}
	
	public void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		
		if(eventType == PlayerController.playerEventType.playerStumbled)
		{
			// From the resting lag of 2.2, one stumble leaves 1.2 (below 1.5, so the warning sound
			// plays). A second stumble before the lag recovers leaves 0.2, which is below 0.5 and
			// catches the player.
			_chaserStepsBehind --;
			if(_chaserStepsBehind < 1.5f)
			{
				audio.Play();
			}
			if(_chaserStepsBehind < 0.5f)
			{
				animation.CrossFade(getRandomAnimation(clipsEatPlayer));
				gameController.playerController.killPlayer(PlayerController.playerCollisionResult.caughtByMonster);				
			}
		}
	}
	
	void updateProgress(){
		if(gameController.currentGameState != GameController.gameState.playing)
			return; 
		
		if(_currentCell == null) {			
			return;		
		}
	
		if(_currentCell.cellCollider != null)
		{
			var result = _currentCell.cellCollider.getCollisionResult(this);		
			if(result == PlayerController.playerCollisionResult.noJumpGap || result == PlayerController.playerCollisionResult.noJumpObstacle) jump();
			if(result == PlayerController.playerCollisionResult.noDuck) duck();
		}
		
		if(gameController.playerController != null){
			// The lag moves toward 2.2 at a rate of deltaTime×0.1, or deltaTime×1 while the player
			// boosts. Boosting therefore restores the full lag about ten times faster.
			_chaserStepsBehind = Mathf.Lerp(_chaserStepsBehind,2.2f,Time.deltaTime*(gameController.playerController.isBoosting ? 1 : 0.1f));
			_chaserDistanceBehind = Mathf.Lerp(_chaserDistanceBehind,_chaserStepsBehind * 0.25f,Time.deltaTime*5);
			// The chaser uses the player's cell and sits _chaserDistanceBehind behind in that
			// cell's progress, so its progress can fall below zero.
			_cellProgress = gameController.playerController.cellProgress - _chaserDistanceBehind;		
			_currentCell = gameController.playerController.currentCell;	
		}

		// The pending turn is read at 0.75 progress; on a T tile the previous pendingDirection is
		// kept.
		if(_currentCell.type != RoadCell.cellType.T_Tile) {
			pendingDirection = _currentCell.getCellProgressDirection(0.75f, currentDirection, pendingDirection);
		} else {
		}
		
		transform.position = _currentCell.getCellProgressPosition(_cellProgress, currentDirection, pendingDirection);
		transform.rotation = _currentCell.getCellProgressRotation(_cellProgress, currentDirection, pendingDirection);
		// Translate works in local space, so the lift of 0.8 and the jump offset apply along the
		// chaser's own up after the rotation is set.
		transform.Translate(Vector3.up*0.8f);
		
		
		
		if(_chaserJump > -1){
			_chaserJump -= Time.deltaTime * gameController.globalSettings.playerSpeedJump ;
			
			if(_chaserJump > 0){
				// Height is 1 − j², with j running from 1 to -1: 0 at take-off, 1 at the top when
				// j is 0, and 0 again at landing.
				_chaserVelocityY = 1-(_chaserJump*_chaserJump);				
			} else {
				_chaserVelocityY = 1-(Mathf.Abs(_chaserJump)*Mathf.Abs(_chaserJump));
			}
			transform.Translate(Vector3.up*_chaserVelocityY);
		}
		
		if(_chaserDuck > 0){			
			_chaserDuck -= Time.deltaTime * gameController.globalSettings.playerSpeedDuck ;			
		}
		
		// Only when neither action is active does it switch back to running. The action check
		// keeps the run crossfade from restarting every frame.
		if(_chaserJump <= -1 && _chaserDuck <= 0 && currentAction != chaserAction.running){
			currentAction = chaserAction.running;
			animation.CrossFade(getRandomAnimation(clipsRun));
		}
		
	}
	
	void jump()
	{		
		// A jump is ignored while one is active, and starting one cancels any duck.
		if(_chaserJump <= -1)
		{
			_chaserJump = 1;
			_chaserVelocityY = 0;
			_chaserDuck = 0;
			currentAction = chaserAction.jumping;	
			animation.CrossFade(getRandomAnimation(clipsJump));
		}		
	}
	
	void duck(){
		if (_chaserJump <= -1 && _chaserDuck <= 0) {
			_chaserDuck = 1;
			currentAction = chaserAction.sliding;
			animation.CrossFade(getRandomAnimation(clipsDuck));
		}
	}
	
	private string getRandomAnimation(List<AnimationClip> anims)
	{
		// The integer Random.Range excludes its upper bound, so any clip can be picked. The list
		// must not be empty.
		return anims[Random.Range(0,anims.Count)].name;
	}
	
	/// <summary>
	/// Configures the jump and duck clips to play once, at 1.25× and 0.75× speed, and loops the run
	/// clips. It runs at Start and on each reset.
	/// </summary>
	void configureAnimations()
	{
		foreach(AnimationClip clip in clipsJump)
		{
			animation[clip.name].wrapMode = WrapMode.Once;
			animation[clip.name].speed = 1.25f;
		}

		foreach(AnimationClip clip in clipsDuck)
		{
			animation[clip.name].wrapMode = WrapMode.Once;
			animation[clip.name].speed = 0.75f;
		}		
		
		foreach(AnimationClip clip in clipsRun)
		{
			animation[clip.name].wrapMode = WrapMode.Loop;
		}				
	}
	#endregion
}
