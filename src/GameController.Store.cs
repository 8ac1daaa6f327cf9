using UnityEngine;

/// <summary>
/// The character store: opened from the title or game over and closed back to it, the
/// not-enough-coins pop-up over it, and the missions that buying characters and gear counts for.
/// </summary>
public partial class GameController
{
	public CharacterShopController characterShopController;
	public GameObject go_notEnoughCoins;
	public UIButtonTween uibt_notEnoughCoins;
	
	// The camera where the store was opened from, for Back.
	private CameraController.cameraMode _cameraModeBeforeStore;
	private Transform _cameraTargetBeforeStore;
	
	/// <summary>
	/// Listens to the store's purchases; a new player owns the bundle's own character.
	/// </summary>
	void addCharacterStoreListeners()
	{
		StoreCharacter.OnPurchasedChar += onPurchasedChar;
		StoreCharacter.OnPurchasedCharNotEnoughCoins += showNotEnoughCoinsDialog;
		UpgradeBtnController.OnUtilUpgraded += onUtilUpgraded;
		// GameCharSceneSetting's Start, which picks the bundle, may run after this; its Awake has mapped them.
		GameCharSceneSetting setting = GameCharSceneSetting.GetGameCharSceneSetting();
		PlayerData.setCharacterUnlocked(setting.GameCharSceneMaps[AppConfigController.GetCurrentAppConfig().bundleID].ownedChar, true);
	}
	
	void removeCharacterStoreListeners()
	{
		StoreCharacter.OnPurchasedChar -= onPurchasedChar;
		StoreCharacter.OnPurchasedCharNotEnoughCoins -= showNotEnoughCoinsDialog;
		UpgradeBtnController.OnUtilUpgraded -= onUtilUpgraded;
	}
	
	void openCharacterStore()
	{
		if(currentGameState == gameState.characterStore) return;
		_openedFrom[(int)gameState.characterStore] = currentGameState;
		_cameraModeBeforeStore = cameraController.camMode;
		_cameraTargetBeforeStore = cameraController.targetTransform;
		setState(gameState.characterStore);
		showStateDialog(gameState.characterStore);
	}
	
	void closeCharacterStore()
	{
		setState(_openedFrom[(int)gameState.characterStore]);
		showStateDialog(currentGameState);
		cameraController.camMode = _cameraModeBeforeStore;
		cameraController.targetTransform = _cameraTargetBeforeStore;
	}
	
	void onPurchasedChar()
	{
		missionsController.checkNonGameplayMissions();
	}
	
	void onUtilUpgraded(UpgradeBtnController.UtilityType utilityType)
	{
		missionsController.checkNonGameplayMissions();
	}
	
	/// <summary>
	/// Opens over the character store or the power-ups' Store, which stays open beneath.
	/// </summary>
	public void showNotEnoughCoinsDialog()
	{
		if(currentGameState == gameState.notEnoughCoins) return;
		_openedFrom[(int)gameState.notEnoughCoins] = currentGameState;
		currentGameState = gameState.notEnoughCoins;
		showDialog(go_notEnoughCoins, uibt_notEnoughCoins);
	}
	
	/// <summary>
	/// The pop-up's close button: back to the store it opened over.
	/// </summary>
	public static void ClosePopUp()
	{
		_Instance.currentGameState = _Instance._openedFrom[(int)gameState.notEnoughCoins];
		hideDialog(_Instance.uibt_notEnoughCoins);
	}
	
	/// <summary>
	/// The coin packs asked for from the not-enough-coins pop-up: the pop-up closes and the
	/// character store remembers its character, so the packs open from the store and close back to it.
	/// </summary>
	public void notEnoughCoinsToCoinPacks()
	{
		ClosePopUp();
		if (currentGameState == gameState.characterStore && OnInPurchaseDialogFromCharStore != null)
		{
			OnInPurchaseDialogFromCharStore();
		}
	}
	
	public void disableNotEnoughCoinsDialog()
	{
		go_notEnoughCoins.SetActiveRecursively(false);
	}
}
