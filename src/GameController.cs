/*
 * Runs the game as a state machine over gameState, with one active state in currentGameState.
 * setState hides the old state's dialog and the caller then shows the new one, while _openedFrom
 * records where each dialog returns so toPreviousState can go back. During a run, Update turns the
 * distance gained each frame into score and refreshes the HUD. The run's path goes from startGame
 * through playerKilled and the delayed question to toMissionReport, which saves the figures, and
 * then to toGameOver. Awake must set _Instance before the static accessors are used.
 */
using UnityEngine;
using System;

/// <summary>
/// Runs the game's states, from the title screen through the run to game over, and the dialogs.
/// Each dialog is shown with its tween; DialogEventController's callback at the tween's end
/// disables it once the state has moved on.
/// </summary>
public partial class GameController : MonoBehaviour
{
	/// <summary>
	/// Each value is cast to int to index _openedFrom, whose length is the count of values; they
	/// run from 0 with no gaps, so every state has a slot.
	/// </summary>
	public enum gameState
	{
		titleScreen,
		playing,
		pauseMenu,
		askForContinue,
		missionReport,
		gameOver,
		options,
		stats,
		missions,
		store,
		IAP,
		characterStore,
		notEnoughCoins,
		facebookList,
		dailyBonus
	}
	
	/// <summary>
	/// Raised by openIAP with the state the coin packs are opened from.
	/// </summary>
	public static event Action<gameState> OnInPurchaseDialog;
	/// <summary>
	/// Raised only when the not-enough-coins pop-up has closed back to the character store and the
	/// packs are asked for.
	/// </summary>
	public static event Action OnInPurchaseDialogFromCharStore;
	
	/// <summary>
	/// The coin value upgrade's level for the current run; CoinsController shows bigger coins by it.
	/// </summary>
	public static int PowerupCoinsValue;
	
	#region INSPECTOR VARIABLES
	public RoadController road;
	public PlayerController playerController;
	public ChaserController chaser;
	public GlobalSettings globalSettings;
	public GameObject floor;
	public CoinsController coins;
	public BombsController bombs;
	public PowerupsController powerups;
	public CameraController cameraController;
	public Transform titleCameraTarget;
	public InputController inputController;
	public MissionsController missionsController;
	
	public GameObject go_titleScreen;
	public UIButtonTween uibt_titleScreen;
	public GameObject go_HUD;
	public UILabel uiLabel_score;
	public UILabel uiLabel_coins;
	public UILabel uiLabel_distance;
	public UILabel uiLabel_missionUnlocked;
	public GameObject go_pause;
	public UIButtonTween uibt_pause;
	public GameObject go_missionReport;
	public UIButtonTween uibt_missionReport;
	public UILabel uiLabel_missionReport;
	public GameObject go_gameOver;
	public UIButtonTween uibt_gameOver;
	public UILabel uiLabel_gameOverScore;
	public UILabel uiLabel_gameOverDistance;
	public UILabel uiLabel_gameOverCoins;
	
	// Points a metre run scores, times the star meter's multiplier.
	public float scorePerMetre = 10f;
	// Seconds between a death and the next dialog.
	public float deathDelay = 1f;
	#endregion
	
	#region RUN STATE
	/// <summary>
	/// Update and guiEvent gate on this; the pop-up code also writes it directly, without setState.
	/// </summary>
	public gameState currentGameState;
	/// <summary>
	/// Set only after road.reset in startGame, so Update scores nothing before the road exists.
	/// </summary>
	public bool roadInitialised;
	public bool inputInitialised;
	public int currentScore;
	public int currentCoins;
	public int numStumbles;
	public int numPowerupsCollected;
	public int numResurrectUsed;
	public bool isAheadUsed;
	public int starSegmentLevel;
	/// <summary>
	/// Cleared when a run starts and set when finishRun saves it.
	/// </summary>
	public bool isRestartingGame;
	public bool isShowingMap;
	#endregion
	
	/// <summary>
	/// Set in Awake; GetCurrentGameState and ClosePopUp read it statically, so calling them before
	/// any Awake throws a NullReferenceException.
	/// </summary>
	private static GameController _Instance;
	// The state each dialog, store and pop-up was opened from, where its Back or close goes.
	private gameState[] _openedFrom = new gameState[Enum.GetValues(typeof(gameState)).Length];
	/// <summary>
	/// Float accumulator, so small per-frame gains add up: 0.03 m × 10 × x1 adds 0.3 points a
	/// frame, which an int would drop each time; currentScore is its truncation.
	/// </summary>
	private float _score;
	/// <summary>
	/// Distance at the last scored frame, so each frame scores only the metres gained since then.
	/// </summary>
	private float _lastDistance;
	
	#region CORE
	void Awake()
	{
		_Instance = this;
	}
	
	/// <summary>
	/// Subscriptions are to static events, which keep this instance alive and called after
	/// destruction unless OnDestroy removes the same handlers.
	/// </summary>
	void Start()
	{
		CoinController.CoinEvent += onCoinCollected;
		EventSystemController.OnEventBannerLoadCompleted += onEventBannerLoaded;
		addCharacterStoreListeners();
		addContinueListeners();
		toTitle();
	}
	
	void OnDestroy()
	{
		CoinController.CoinEvent -= onCoinCollected;
		EventSystemController.OnEventBannerLoadCompleted -= onEventBannerLoaded;
		removeCharacterStoreListeners();
		removeContinueListeners();
	}
	
	void Update()
	{
		if(currentGameState == gameState.playing && roadInitialised && playerController.currentAction != PlayerController.playerAction.dead)
		{
			// Example: 2.5 m gained at starSegmentLevel 1 adds 2.5 × 10 × 2 = 50 points.
			float metres = playerController.distanceTravelled - _lastDistance;
			_lastDistance = playerController.distanceTravelled;
			_score += metres * scorePerMetre * (starSegmentLevel + 1);
			currentScore = (int)_score;
			// The tunnel and theme-switch checks run only on scored frames, that is, while playing
			// and alive.
			updateThemeChange();
		}
		// The HUD stays active during a pause or a question, so its labels keep refreshing then.
		if(go_HUD.active)
		{
			uiLabel_score.text = currentScore.ToString("#,##0");
			uiLabel_coins.text = currentCoins.ToString("#,##0");
			uiLabel_distance.text = ((int)playerController.distanceTravelled).ToString() + "m";
			updateRunLabels();
		}
	}
	
	public static gameState GetCurrentGameState()
	{
		return _Instance.currentGameState;
	}
	
	/// <summary>
	/// Leaves the current state, hiding its dialog, and enters the new one.
	/// </summary>
	void setState(gameState state)
	{
		// The old state's dialog must be hidden before currentGameState is overwritten; showing
		// the new dialog is left to the caller.
		hideStateDialog(currentGameState);
		currentGameState = state;
	}
	
	void hideStateDialog(gameState state)
	{
		// States with no case here (playing, notEnoughCoins) hide nothing when left; the pop-up is
		// hidden by ClosePopUp.
		switch(state)
		{
			case gameState.titleScreen:
				hideDialog(uibt_titleScreen);
				if(BannerViewController.GetInstance().isInBanner()) BannerViewController.GetInstance().showBanner(false);
				break;
			case gameState.pauseMenu: hideDialog(uibt_pause); break;
			case gameState.askForContinue: hideDialog(uibt_askForContinue); break;
			case gameState.missionReport: hideDialog(uibt_missionReport); break;
			case gameState.gameOver: hideDialog(uibt_gameOver); break;
			case gameState.options: hideDialog(uibt_options); break;
			case gameState.stats: hideDialog(uibt_stats); break;
			case gameState.missions: hideDialog(uibt_missions); break;
			case gameState.store: hideDialog(uibt_store); break;
			case gameState.IAP: hideDialog(uibt_IAP); break;
			case gameState.dailyBonus: hideDialog(uibt_dailyBonus); break;
			case gameState.facebookList: hideFacebookList(); break;
			// The character store has no tween; its shop is switched off instead.
			case gameState.characterStore: characterShopController.enableShop(false); break;
		}
	}
	
	void showStateDialog(gameState state)
	{
		// askForContinue, playing and notEnoughCoins have no case; their own methods show what
		// they need.
		switch(state)
		{
			case gameState.titleScreen: showDialog(go_titleScreen, uibt_titleScreen); break;
			case gameState.pauseMenu: showDialog(go_pause, uibt_pause); break;
			case gameState.missionReport: showDialog(go_missionReport, uibt_missionReport); break;
			case gameState.gameOver: showDialog(go_gameOver, uibt_gameOver); break;
			case gameState.options: showDialog(go_options, uibt_options); showOptions(); break;
			case gameState.stats: showDialog(go_stats, uibt_stats); showStats(); break;
			case gameState.missions: showDialog(go_missions, uibt_missions); break;
			case gameState.store: showDialog(go_store, uibt_store); showStoreCoins(); break;
			case gameState.IAP: showDialog(go_IAP, uibt_IAP); iapViewController.Init(); break;
			case gameState.dailyBonus: showDialog(go_dailyBonus, uibt_dailyBonus); dailyBonusController.initDailyBonusPage(); break;
			case gameState.facebookList: showDialog(go_facebookList, uibt_facebookList); facebookRanking.Init(); break;
			case gameState.characterStore: characterShopController.enableShop(true); break;
		}
	}
	
	/// <summary>
	/// Closes the current dialog and goes back to the state it was opened from.
	/// </summary>
	void toPreviousState()
	{
		// The argument is read before setState runs: with options opened from the title,
		// _openedFrom[options] is titleScreen, so Back hides options and shows the title.
		setState(_openedFrom[(int)currentGameState]);
		showStateDialog(currentGameState);
	}
	
	/// <summary>
	/// The menu dialog of the state, which its Back closes.
	/// </summary>
	GameObject menuDialog(gameState state)
	{
		// Non-menu states return null, which no hovered button's parent matches, so Back does
		// nothing there.
		switch(state)
		{
			case gameState.options: return go_options;
			case gameState.stats: return go_stats;
			case gameState.missions: return go_missions;
			case gameState.store: return go_store;
			case gameState.IAP: return go_IAP;
			case gameState.dailyBonus: return go_dailyBonus;
			case gameState.facebookList: return go_facebookList;
			default: return null;
		}
	}
	
	static void showDialog(GameObject dialog, UIButtonTween tween)
	{
		dialog.SetActiveRecursively(true);
		tween.Play(true);
	}
	
	/// <summary>
	/// Only the tween plays back; the dialog stays active until its disable callback runs at the
	/// tween's end.
	/// </summary>
	static void hideDialog(UIButtonTween tween)
	{
		tween.Play(false);
	}
	
	public void guiEvent(GuiEvents.GuiEventType eventType)
	{
		switch(eventType)
		{
			case GuiEvents.GuiEventType.TapToStart:
				// Starting needs the title, while Restart starts a run from any state.
				if(currentGameState == gameState.titleScreen) startGame();
				break;
			case GuiEvents.GuiEventType.Restart:
				startGame();
				break;
			case GuiEvents.GuiEventType.CharStoreToStart:
				if(currentGameState == gameState.characterStore) startGame();
				break;
			case GuiEvents.GuiEventType.Pause:
				// Pause goes through setState and then shows its dialog directly; the HUD stays up
				// beneath it.
				if(currentGameState != gameState.playing) break;
				setState(gameState.pauseMenu);
				showDialog(go_pause, uibt_pause);
				break;
			case GuiEvents.GuiEventType.Resume:
				if(currentGameState != gameState.pauseMenu) break;
				setState(gameState.playing);
				// A map shown or hidden during the pause is cleared here.
				endMap();
				break;
			case GuiEvents.GuiEventType.MainMenu:
			case GuiEvents.GuiEventType.BackMenuFromGameOver:
				toTitle();
				break;
			case GuiEvents.GuiEventType.MissionReport:
				toMissionReport();
				break;
			case GuiEvents.GuiEventType.Continue:
				// The Continue button is active only while a resurrect is held, and this acts only
				// during the question.
				if(currentGameState == gameState.askForContinue) useResurrect();
				break;
			case GuiEvents.GuiEventType.GameOver:
				toGameOver();
				break;
			case GuiEvents.GuiEventType.ToPreviousState:
				// A Back acts only while its dialog is the current state's: tapped again while the
				// dialog hides, it does nothing.
				if(UICamera.hoveredObject.transform.parent.gameObject == menuDialog(currentGameState)) toPreviousState();
				break;
			case GuiEvents.GuiEventType.Options:
				openDialog(gameState.options);
				break;
			case GuiEvents.GuiEventType.Stats:
				openDialog(gameState.stats);
				break;
			case GuiEvents.GuiEventType.Mission:
				openDialog(gameState.missions);
				break;
			case GuiEvents.GuiEventType.Store:
				openDialog(gameState.store);
				break;
			case GuiEvents.GuiEventType.IAP:
				// From the not-enough-coins pop-up the packs open over the store, which comes back after.
				if(currentGameState == gameState.notEnoughCoins) notEnoughCoinsToCoinPacks();
				// Once the pop-up has closed, currentGameState is the store again, so openIAP
				// records that store as where the packs return.
				openIAP();
				break;
			case GuiEvents.GuiEventType.DailyBonus:
				openDialog(gameState.dailyBonus);
				break;
			case GuiEvents.GuiEventType.Privacy:
				// Opens the page without changing the state.
				Application.OpenURL(AppConfigController.GetCurrentAppConfig().privacyURL);
				break;
			case GuiEvents.GuiEventType.Facebook:
				openDialog(gameState.facebookList);
				break;
			case GuiEvents.GuiEventType.PostScoreFB:
				postScoreFB();
				break;
			case GuiEvents.GuiEventType.LeaderBoard:
				showLeaderBoard();
				break;
			case GuiEvents.GuiEventType.CharacterStore:
				openCharacterStore();
				break;
			case GuiEvents.GuiEventType.BackMenuFromCharacterStore:
				if(currentGameState == gameState.characterStore) closeCharacterStore();
				break;
		}
	}
	#endregion
	
	#region RUN
	void toTitle()
	{
		// Cancels a pending question from playerKilled, so leaving within deathDelay does not
		// later bring it up over the title.
		CancelInvoke("toAskForContinue");
		endMap();
		setState(gameState.titleScreen);
		go_HUD.SetActiveRecursively(false);
		showDialog(go_titleScreen, uibt_titleScreen);
		BannerViewController.GetInstance().checkShowBanner();
		cameraController.camMode = CameraController.cameraMode.title;
		cameraController.targetTransform = titleCameraTarget;
		// Runs on every visit to the title, but the first-login stamp is set only while its date
		// is still empty.
		checkMunerisAndFirstLogin();
	}
	
	void startGame()
	{
		// setState hides the dialog of the state the run starts from (title, game over or
		// character store).
		setState(gameState.playing);
		isRestartingGame = false;
		currentScore = 0;
		currentCoins = 0;
		numStumbles = 0;
		numPowerupsCollected = 0;
		numResurrectUsed = 0;
		isAheadUsed = false;
		starSegmentLevel = 0;
		// Both the shown level and the meter's coins and best multiplier start at zero and x1.
		resetStarMeter();
		_score = 0;
		_lastDistance = 0;
		// The coin-value level is taken once, so it stays fixed for the whole run.
		PowerupCoinsValue = PlayerData.powerupCoinValues;
		// toMissionReport lists this collection, so it must start empty.
		missionsController.accomplishedThisRun.Clear();
		
		powerups.reset();
		// The road's tutorial runs until its last hint has been shown.
		road.tutorialEnabled = RoadTutorialController.LatestTutorialTriggered < RoadTutorialController.LastTutorialIndex;
		road.reset();
		// showThemeLook reads road.roadThemesIndex after the reset.
		showThemeLook(road.roadThemes[road.roadThemesIndex]);
		roadInitialised = true;
		playerController.reset();
		chaser.reset();
		inputController.init();
		inputController.activeInputControlRelated();
		inputInitialised = true;
		
		cameraController.camMode = CameraController.cameraMode.game;
		// The camera leaves its title target and follows the runner.
		cameraController.targetTransform = playerController.transform;
		go_HUD.SetActiveRecursively(true);
		uiLabel_missionUnlocked.enabled = false;
	}
	
	void onCoinCollected(CoinController.CoinValue coinValue, Vector3 worldPos)
	{
		// The enum's underlying number plus one: a CoinValue of 0 adds 1 coin, one of 2 adds 3.
		currentCoins += (int)coinValue + 1;
	}
	
	/// <summary>
	/// Counts the death by its cause and empties the star meter; the question that may continue
	/// the run follows.
	/// </summary>
	public void playerKilled(PlayerController.playerCollisionResult result)
	{
		switch(result)
		{
			case PlayerController.playerCollisionResult.noDuck:
				PlayerData.numKillsBySlideFail++;
				break;
			case PlayerController.playerCollisionResult.noJumpGap:
				PlayerData.numKillsByGap++;
				break;
			case PlayerController.playerCollisionResult.caughtByMonster:
				// A catch by the monster is counted under no cause.
				break;
			default:
				// Any other result counts as a crash.
				PlayerData.numOfKillsByCrash++;
				break;
		}
		// The multiplier falls back to x1 on death, while _bestMultiplier keeps the run's best for
		// finishRun.
		emptyStarMeter();
		// Delayed so the death plays out; toTitle cancels it.
		Invoke("toAskForContinue", deathDelay);
	}
	
	/// <summary>
	/// Ends the run: its figures are saved and the missions it accomplished are shown.
	/// </summary>
	public void toMissionReport()
	{
		// Guards against saving a run twice when the report is asked for again.
		if(currentGameState == gameState.missionReport || currentGameState == gameState.gameOver) return;
		// Runs before the state changes, while the run's figures are still in place.
		finishRun();
		endMap();
		setState(gameState.missionReport);
		go_HUD.SetActiveRecursively(false);
		
		string report = string.Empty;
		foreach(MissionsController.MissionList mission in missionsController.accomplishedThisRun)
		{
			report += MissionsController.getMissionName(mission) + "\n";
		}
		// TrimEnd drops the last newline: two missions A and B give "A\nB\n", shown as "A\nB".
		uiLabel_missionReport.text = report == string.Empty ? "No missions accomplished" : report.TrimEnd('\n');
		showDialog(go_missionReport, uibt_missionReport);
	}
	
	void finishRun()
	{
		int distance = (int)playerController.distanceTravelled;
		// The records only ever rise; the totals below add up every run.
		if(currentScore > PlayerData.highestScore) PlayerData.highestScore = currentScore;
		if(distance > PlayerData.longestRun) PlayerData.longestRun = distance;
		if(currentCoins > PlayerData.mostCoins) PlayerData.mostCoins = currentCoins;
		if(_bestMultiplier > PlayerData.highestMultiplier) PlayerData.highestMultiplier = _bestMultiplier;
		PlayerData.totalGames++;
		PlayerData.totalDistance += distance;
		PlayerData.totalCoins += currentCoins;
		// The run's coins also become spendable in the stores.
		PlayerData.availableCoins += currentCoins;
		PlayerData.numCharacterUsed++;
		RoadTutorialController.SaveTutorialsDone();
		isRestartingGame = true;
	}
	
	void toGameOver()
	{
		// Game over follows only the mission report, so its figures are those just saved.
		if(currentGameState != gameState.missionReport) return;
		setState(gameState.gameOver);
		uiLabel_gameOverScore.text = currentScore.ToString("#,##0");
		uiLabel_gameOverDistance.text = ((int)playerController.distanceTravelled).ToString() + "m";
		uiLabel_gameOverCoins.text = currentCoins.ToString("#,##0");
		showDialog(go_gameOver, uibt_gameOver);
	}
	
	/// <summary>
	/// Shows the name of a mission accomplished during the run for a few seconds.
	/// </summary>
	public void unlockMission(MissionsController.MissionList mission)
	{
		uiLabel_missionUnlocked.text = "Mission accomplished: " + MissionsController.getMissionName(mission);
		uiLabel_missionUnlocked.enabled = true;
		CancelInvoke("hideMissionUnlocked");
		// Restarts the timer, so a second mission shown before the first hides stays the full 3
		// seconds.
		Invoke("hideMissionUnlocked", 3f);
	}
	
	void hideMissionUnlocked()
	{
		uiLabel_missionUnlocked.enabled = false;
	}
	#endregion
	
	#region DIALOG CALLBACKS
	/// <summary>
	/// Tween-end callbacks that deactivate each dialog once its hide tween has played.
	/// </summary>
	public void disableTitleScreen()
	{
		go_titleScreen.SetActiveRecursively(false);
	}
	
	public void disablePause()
	{
		go_pause.SetActiveRecursively(false);
	}
	
	public void disableMissionReportDialog()
	{
		go_missionReport.SetActiveRecursively(false);
	}
	
	public void enableMissionReportDragging()
	{
	}
	
	public void disableGameOver()
	{
		go_gameOver.SetActiveRecursively(false);
	}
	#endregion
}
