using UnityEngine;

/// <summary>
/// The menus: options, stats, the missions list, the store, coin packs, the daily bonus and the
/// Muneris messages, credits and alerts.
/// </summary>
public partial class GameController
{
	#region INSPECTOR VARIABLES
	public GameObject go_options;
	public UIButtonTween uibt_options;
	public UIDraggableCamera uiDragCam_options;
	public UISlider uiSlider_soundVolume;
	public UISlider uiSlider_sensitivity;
	public GameObject go_stats;
	public UIButtonTween uibt_stats;
	public UILabel uiLabel_stats;
	public GameObject go_missions;
	public UIButtonTween uibt_missions;
	public UIDraggableCamera uiDragCam_missions;
	public GameObject go_store;
	public UIButtonTween uibt_store;
	public UIDraggableCamera uiDragCam_store;
	public UILabel uiLabel_storeCoins;
	public GameObject go_IAP;
	public UIButtonTween uibt_IAP;
	public UIDraggableCamera uiDragCam_IAP;
	public IAPViewController iapViewController;
	public GameObject go_dailyBonus;
	public UIButtonTween uibt_dailyBonus;
	public DailyBonusController dailyBonusController;
	#endregion
	
	/// <summary>
	/// Leaves the current state for a menu's and shows its dialog; ToPreviousState comes back.
	/// </summary>
	void openDialog(gameState state)
	{
		if(currentGameState == state) return;
		_openedFrom[(int)state] = currentGameState;
		setState(state);
		showStateDialog(state);
	}
	
	/// <summary>
	/// Opens the coin packs, telling listeners (the character store) which state it is opened from.
	/// </summary>
	public void openIAP()
	{
		if(OnInPurchaseDialog != null)
			OnInPurchaseDialog(currentGameState);
		openDialog(gameState.IAP);
	}
	
	/// <summary>
	/// The options' sliders show the saved settings.
	/// </summary>
	void showOptions()
	{
		uiSlider_soundVolume.sliderValue = PlayerData.settingsSoundVolume;
		uiSlider_sensitivity.sliderValue = PlayerData.settingsSensitivity;
	}
	
	// A slider moved saves its setting: the volume's listeners take it at once, and the next run's
	// input reads the sensitivity.
	void onSoundVolumeSlider(float value)
	{
		PlayerData.settingsSoundVolume = value;
	}
	
	void onSensitivitySlider(float value)
	{
		PlayerData.settingsSensitivity = value;
	}
	
	/// <summary>
	/// A power-up level bought in the store: the missions that count the levels are checked.
	/// </summary>
	public void onPowerupUpgraded()
	{
		missionsController.checkNonGameplayMissions();
		showStoreCoins();
	}
	
	void showStoreCoins()
	{
		uiLabel_storeCoins.text = PlayerData.availableCoins.ToString("#,##0");
	}
	
	void showStats()
	{
		uiLabel_stats.text = "Highest score: " + PlayerData.highestScore.ToString("#,##0")
			+ "\nLongest run: " + PlayerData.longestRun + "m"
			+ "\nMost coins: " + PlayerData.mostCoins.ToString("#,##0")
			+ "\nGames played: " + PlayerData.totalGames
			+ "\nTotal distance: " + PlayerData.totalDistance + "m"
			+ "\nTotal coins: " + PlayerData.totalCoins.ToString("#,##0")
			+ "\nHighest multiplier: x" + PlayerData.highestMultiplier
			+ "\nFailed slides: " + PlayerData.numKillsBySlideFail
			+ "\nFalls into gaps: " + PlayerData.numKillsByGap
			+ "\nCrashes: " + PlayerData.numOfKillsByCrash
			+ "\nMissions achieved: " + PlayerData.getAchievedMissionCount();
	}
	
	/// <summary>
	/// On the title: a new player's first stamp is made due now, and Muneris hands over the
	/// messages and credits it holds and its takeover.
	/// </summary>
	void checkMunerisAndFirstLogin()
	{
		if(PlayerData.firstTimeLoginDate == string.Empty)
		{
			PlayerData.firstTimeLoginDate = TimeManager.GetCurrentDateTime().ToString(System.Globalization.CultureInfo.InvariantCulture);
			PlayerData.nextCollectStampTime = PlayerData.firstTimeLoginDate;
		}
		Muneris.CheckMessages(new MunerisMessageDelegate());
		Muneris.LoadTakeover("title", new MunerisTakeoverDelegate());
	}
	
	public static void GetVenderPoints(int points)
	{
		PlayerData.availableCoins += points;
	}
	
	public static void IntrepretMunerisAlertOption(string option)
	{
		Debug.Log("- Muneris alert closed: " + option);
	}
	
	public void checkingBonus()
	{
		checkGetStamp();
	}
	
	public void checkGetStamp()
	{
		dailyBonusController.checkGetStamp();
	}
	
	#region DIALOG CALLBACKS
	public void disableOptions()
	{
		uiDragCam_options.enabled = false;
		go_options.SetActiveRecursively(false);
	}
	
	public void enableOptionsDragging()
	{
		uiDragCam_options.enabled = true;
	}
	
	public void disableStats()
	{
		go_stats.SetActiveRecursively(false);
	}
	
	public void disableMissionDialog()
	{
		uiDragCam_missions.enabled = false;
		go_missions.SetActiveRecursively(false);
	}
	
	public void enableMissionDragging()
	{
		uiDragCam_missions.enabled = true;
	}
	
	public void disableStore()
	{
		uiDragCam_store.enabled = false;
		go_store.SetActiveRecursively(false);
	}
	
	public void enableStoreDragging()
	{
		uiDragCam_store.enabled = true;
	}
	
	public void disableIAPDialog()
	{
		uiDragCam_IAP.enabled = false;
		go_IAP.SetActiveRecursively(false);
	}
	
	public void enableIAPDragging()
	{
		uiDragCam_IAP.enabled = true;
	}
	
	public void disableDailyBonusDialog()
	{
		go_dailyBonus.SetActiveRecursively(false);
	}
	#endregion
}
