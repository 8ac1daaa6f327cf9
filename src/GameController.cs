using UnityEngine;
using System;

/// <summary>
/// Runs the game's states, from the title screen through the run to game over, and the dialogs.
/// </summary>
public class GameController : MonoBehaviour
{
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
	
	public static event Action<gameState> OnInPurchaseDialog;
	public static event Action OnInPurchaseDialogFromCharStore;
	
	public static int PowerupCoinsValue;
	
	public RoadController road;
	public PlayerController playerController;
	public GlobalSettings globalSettings;
	public GameObject floor;
	public CoinsController coins;
	public BombsController bombs;
	public PowerupsController powerups;
	
	public gameState currentGameState;
	public bool roadInitialised;
	public bool inputInitialised;
	public int currentScore;
	public int currentCoins;
	public int numStumbles;
	public int numPowerupsCollected;
	public int numResurrectUsed;
	public bool isAheadUsed;
	public int starSegmentLevel;
	public bool isRestartingGame;
	public bool isShowingMap;
	
	private static GameController _Instance;
	
	public static gameState GetCurrentGameState()
	{
		return _Instance.currentGameState;
	}
	
	public static void GetVenderPoints(int points)
	{
	}
	
	public static void IntrepretMunerisAlertOption(string option)
	{
	}
	
	public static void ClosePopUp()
	{
	}
	
	public void guiEvent(GuiEvents.GuiEventType eventType)
	{
	}
	
	public void toMissionReport()
	{
	}
	
	public void continueGame()
	{
	}
	
	public void unlockMission(MissionsController.MissionList mission)
	{
	}
	
	public void checkGetStamp()
	{
	}
	
	public void checkingBonus()
	{
	}
	
	public void setMapUILabel()
	{
	}
	
	public void disableMapAnimation()
	{
	}
	
	public void disableTitleScreen() { }
	public void disablePause() { }
	public void disableGameOver() { }
	public void disableMissionReportDialog() { }
	public void enableMissionReportDragging() { }
	public void disableAskForContinueDialog() { }
	public void disableOptions() { }
	public void enableOptionsDragging() { }
	public void disableStats() { }
	public void disableMissionDialog() { }
	public void enableMissionDragging() { }
	public void disableStore() { }
	public void enableStoreDragging() { }
	public void disableIAPDialog() { }
	public void enableIAPDragging() { }
	public void disableNotEnoughCoinsDialog() { }
	public void disableFacebookDialog() { }
	public void enableFacebookDragging() { }
	public void disableDailyBonusDialog() { }
}
