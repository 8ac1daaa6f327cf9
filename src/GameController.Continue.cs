using UnityEngine;

/// <summary>
/// GameController during and after the run: continuing after a death (a question or a
/// resurrect), the theme change through a tunnel with its map, the road tutorial's hints and
/// cell messages, and the star meter.
/// </summary>
public partial class GameController
{
	#region INSPECTOR VARIABLES
	public GameObject go_askForContinue;
	public UIButtonTween uibt_askForContinue;
	public GameObject go_continueButton;
	public QuestionContinueController questionContinueController;
	public GameObject go_map;
	public UIButtonTween uibt_map;
	public ChangeThemeViewController changeThemeViewController;
	public UILabel uiLabel_map;
	public UILabel uiLabel_tutorial;
	public UILabel uiLabel_cellMessage;
	public UILabel uiLabel_starMeter;
	
	// Coins that fill the star meter once.
	public int coinsPerStarSegment = 40;
	// Seconds the map shows the new theme's name, and a tutorial hint stays.
	public float mapSeconds = 2f;
	public float tutorialHintSeconds = 3f;
	#endregion
	
	// Coins in the star meter towards its next fill, and the run's best multiplier.
	private int _starCoins;
	private int _bestMultiplier;
	
	void addContinueListeners()
	{
		CoinController.CoinEvent += onStarCoin;
		PlayerController.PlayerEvent += onPlayerEvent;
		RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;
		RoadTutorialController.OnRoadTutorialTriggered += onRoadTutorialTriggered;
	}
	
	void removeContinueListeners()
	{
		CoinController.CoinEvent -= onStarCoin;
		PlayerController.PlayerEvent -= onPlayerEvent;
		RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;
		RoadTutorialController.OnRoadTutorialTriggered -= onRoadTutorialTriggered;
	}
	
	#region CONTINUE
	/// <summary>
	/// After a death: asks a question, whose right answer continues the run; a resurrect, while
	/// the player holds one, continues it too.
	/// </summary>
	void toAskForContinue()
	{
		setState(gameState.askForContinue);
		showDialog(go_askForContinue, uibt_askForContinue);
		go_continueButton.SetActiveRecursively(PlayerData.utilsResurrect > 0);
		questionContinueController.updateQuestion(MultipleChoiceController.GetInstance().getRandomQuestion());
	}
	
	void useResurrect()
	{
		PlayerData.utilsResurrect--;
		numResurrectUsed++;
		continueGame();
	}
	
	/// <summary>
	/// Puts the runner back on the road where it fell, with the chaser reset and a short
	/// invisibility.
	/// </summary>
	public void continueGame()
	{
		if(currentGameState != gameState.askForContinue) return;
		MultipleChoiceController.GetInstance().stopCountDown();
		setState(gameState.playing);
		endMap();
		playerController.resume();
		chaser.reset();
		playerController.powerupEvent(PowerupsController.PowerupType.ShortInvisible);
		questionContinueController.closeQuestionPage();
	}
	
	public void disableAskForContinueDialog()
	{
		MultipleChoiceController.GetInstance().stopCountDown();
		questionContinueController.closeQuestionPage();
		go_askForContinue.SetActiveRecursively(false);
	}
	#endregion
	
	#region THEME CHANGE
	/// <summary>
	/// Starts a tunnel after numCellsToSwitchTheme cells, switches the themes once the runner is
	/// inside and the old theme's cells are gone, and turns the camera to its tunnel mode while
	/// the runner is on tunnel cells.
	/// </summary>
	void updateThemeChange()
	{
		RoadCell cell = playerController.currentCell;
		if(road.themeChangeState == RoadController.themeChangeStates.NONE && road.totalCellsSinceLastThemeChange >= globalSettings.numCellsToSwitchTheme)
		{
			road.themeChangeState = RoadController.themeChangeStates.createTunnelEntrance;
		}
		else if(road.themeChangeState == RoadController.themeChangeStates.createTunnelInterior && cell.isTunnelInterior && road.hasOnlyTunnelCells())
		{
			road.switchThemes();
		}
		bool inTunnel = cell.isTunnelInterior || cell.type == RoadCell.cellType.I_Tile_Tunnel;
		cameraController.camMode = inTunnel ? CameraController.cameraMode.tunnel : CameraController.cameraMode.game;
	}
	
	void onThemeChangeCompleted(RoadTheme theme)
	{
		showThemeLook(theme);
		go_map.SetActiveRecursively(true);
		uiLabel_map.text = string.Empty;
		changeThemeViewController.updateMap(theme.themeIndex);
		uibt_map.Play(true);
	}
	
	public void setMapUILabel()
	{
		uiLabel_map.text = road.roadThemes[road.roadThemesIndex].themeName;
		Invoke("hideMap", mapSeconds);
	}
	
	void hideMap()
	{
		uibt_map.Play(false);
	}
	
	public void disableMapAnimation()
	{
		changeThemeViewController.resetMap();
		go_map.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// The map's tween callbacks act only while playing, so a map shown or hidden during a pause
	/// or a question would stay: it goes once play goes on, and with the run when it is left.
	/// </summary>
	void endMap()
	{
		if(!go_map.active) return;
		CancelInvoke("hideMap");
		isShowingMap = false;
		disableMapAnimation();
	}
	
	/// <summary>
	/// The current theme's look: the camera's background takes its colour, and only its camera
	/// particles are on.
	/// </summary>
	void showThemeLook(RoadTheme current)
	{
		cameraController.camera.backgroundColor = current.backGroundColor;
		foreach(RoadTheme theme in road.roadThemes)
			theme.particlesOnCam.SetActiveRecursively(theme == current);
	}
	#endregion
	
	#region TUTORIAL
	void onRoadTutorialTriggered(int index, RoadCell.cellDirection direction)
	{
		switch(index)
		{
			case 1: uiLabel_tutorial.text = "SWIPE UP TO JUMP"; break;
			case 2: uiLabel_tutorial.text = "SWIPE DOWN TO SLIDE"; break;
			case 3: uiLabel_tutorial.text = RoadCell.isLeftTurn(direction) ? "SWIPE LEFT TO TURN" : "SWIPE RIGHT TO TURN"; break;
		}
		uiLabel_tutorial.enabled = true;
		CancelInvoke("hideTutorialHint");
		Invoke("hideTutorialHint", tutorialHintSeconds);
	}
	
	void hideTutorialHint()
	{
		uiLabel_tutorial.enabled = false;
	}
	#endregion
	
	#region STAR METER
	void resetStarMeter()
	{
		_starCoins = 0;
		_bestMultiplier = 1;
	}
	
	void onStarCoin(CoinController.CoinValue coinValue, Vector3 worldPos)
	{
		if(++_starCoins < coinsPerStarSegment) return;
		_starCoins = 0;
		starSegmentLevel++;
		_bestMultiplier = Mathf.Max(_bestMultiplier, starSegmentLevel + 1);
	}
	
	void onPlayerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		if(eventType == PlayerController.playerEventType.playerStumbled) emptyStarMeter();
	}
	
	void emptyStarMeter()
	{
		_starCoins = 0;
		starSegmentLevel = 0;
	}
	
	void updateRunLabels()
	{
		uiLabel_starMeter.text = "x" + (starSegmentLevel + 1) + "  " + _starCoins + "/" + coinsPerStarSegment;
		string message = playerController.currentCell.cellMessage;
		uiLabel_cellMessage.enabled = message != null;
		uiLabel_cellMessage.text = message ?? string.Empty;
	}
	#endregion
}
