/*
 * Runs the character store: it shows one character at a time from a set preview order and keeps
 * the price button, page label, coin label, lock icon and upgrade panel in step with that
 * character. It also moves the camera between a normal focus point and an upgrade focus point.
 * Awake indexes storeCharacterData by type and subscribes to static events from the upgrade
 * buttons, the purchase button and GameController, and OnDestroy unsubscribes them. enableShop
 * opens or closes the store, and every character change goes through switchCharacter, which ends
 * in updateShopPageInfo refreshing all widgets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterShopController : MonoBehaviour
{
	/// <summary>
	/// Links a character type to its preview model and to two camera targets: one for the normal
	/// view and one for the upgrade panel.
	/// </summary>
	[Serializable]
	public class CharacterData
	{
		public PlayerController.playerCharacters charType;
		public PlayerController playerController;
		public Transform camFocusPoint;
		public Transform camFocusPoint_upgrade;
	}

	/// <summary>
	/// One page of the first-visit tutorial. The shadow start and end are optional endpoints for
	/// the shared shadow tween, and tt_tutor is an optional tween played when the page opens.
	/// </summary>
	[Serializable]
	public class CharacterStoreTutorData
	{
		public GameObject characterTutorPage;
		public Transform characterShadowStart;
		public Transform characterShadowEnd;
		public TweenTransform tt_tutor;
	}

	public GameController gameController;
	public CameraController cameraController;
	
	public GameObject root_UI;
	public GameObject root_objects;
	
	public GameObject tutor_UI;
	public Camera tutor_Cam;
	
	/// <summary>
	/// Sets the order for next/previous paging and page numbering. A selected type missing from
	/// this array makes getCurrentCharacterPos return -1 and stops next/previous from moving.
	/// </summary>
	public PlayerController.playerCharacters[] previewOrder;
	public CharacterData[] storeCharacterData;
	public CharacterStoreTutorData[] characterStoreTutorData;
	
	/// <summary>
	/// Filled in Awake; a later entry with the same charType overwrites an earlier one. Looking up
	/// a type absent from storeCharacterData throws KeyNotFoundException.
	/// </summary>
	private Dictionary<PlayerController.playerCharacters, CharacterData> _characterData;
	private PlayerController _playerController;
	/// <summary>
	/// The character being viewed, which may be locked. PlayerData.currentCharacter, by contrast,
	/// is set by switchCharacter only for unlocked types.
	/// </summary>
	private PlayerController.playerCharacters _currentSelectedCharType;
	
	public StoreCharacter storeCharacter;
	public UILabel uiLabel_CharcterPage;
	public UILabel uiLabel_OwnedCoins;
	public UILabel uiLabel_upgrade;
	public UISlicedSprite uis_upgrade;
	public UISlicedSprite uis_lockCharacter;
	public UpgradeBtnController[] upgradeBtnController;
	public CharacterStoreUpgradeBtn characterStoreUpgradeBtn;
	
	public UISlicedSprite nextBtn;
	public UISlicedSprite previousBtn;
	public BoxCollider nextBtnColl;
	public BoxCollider previousBtnColl;
	
	public GameObject upGradeBtn;
	public GameObject goBtn;

	private bool _isInUpgradePanel;

	private Color _lockedColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	private Color _unlockedColor = new Color(1f, 1f, 1f, 1f);
	
	public Camera ui_Camera;
	public UICamera ui_CameraDetector;

	/// <summary>
	/// Set when a purchase dialog opens from the store, so the next enableShop returns to the same
	/// character and reopens the upgrade panel if it was open. Both flags are cleared at the end of
	/// opening.
	/// </summary>
	private bool _isBackFromPurchasePage;
	private bool _isBackFromPurchaseWithUpgradePage;
	
	/// <summary>
	/// Index into characterStoreTutorData; reaching its Length ends the tutorial.
	/// </summary>
	private int _currentTutorPage;
	
	public TweenTransform tt_shadowPage;	

	private void Awake()
	{
		_characterData = new Dictionary<PlayerController.playerCharacters, CharacterData>();
		foreach (CharacterData cd in storeCharacterData)
		{
			_characterData[cd.charType] = cd;
		}
		addListeners();
	}

	private void OnDestroy()
	{
		removeListeners();
	}

	private void addListeners()
	{
		UpgradeBtnController.OnUtilUpgraded += onUtilUpgraded;
		UpgradeBtnController.OnUtilEquiped += onUtilEquiped;
		StoreCharacter.OnPurchasedChar += onPurchasedChar;
		GameController.OnInPurchaseDialog += onInPurchaseDialog;
		GameController.OnInPurchaseDialogFromCharStore += onInPurchaseDialogFromStore;
	}
	
	private void removeListeners()
	{
		UpgradeBtnController.OnUtilUpgraded -= onUtilUpgraded;
		UpgradeBtnController.OnUtilEquiped -= onUtilEquiped;
		StoreCharacter.OnPurchasedChar -= onPurchasedChar;
		GameController.OnInPurchaseDialog -= onInPurchaseDialog;
		GameController.OnInPurchaseDialogFromCharStore -= onInPurchaseDialogFromStore;
	}
	
	private void onUtilUpgraded(UpgradeBtnController.UtilityType utilityType)
	{
		// The preview model changes only while the store is the active game state, but the coin
		// label is refreshed in any state.
		if (gameController.currentGameState == GameController.gameState.characterStore)
		{
			enableUtil(utilityType, true);
		}
		
		updateOwnedCoin();
	}
	
	private void onUtilEquiped(UpgradeBtnController.UtilityType utilityType, bool isEquiped)
	{
		if (gameController.currentGameState == GameController.gameState.characterStore)
		{
			enableUtil(utilityType, isEquiped);
		}
	}
	
	private void onPurchasedChar()
	{
		// The bought character becomes the current one. The refresh then hides the price button
		// and unlocks the upgrade button.
		PlayerData.currentCharacter = _currentSelectedCharType;
		_playerController.playRandomAnimation(_playerController.clipsActivated);
		_playerController.playRandomAnimationQueued(_playerController.clipsIdle);
		updateShopPageInfo();
	}
	
	private void onInPurchaseDialog(GameController.gameState gs)
	{
		// Records the flags only for dialogs opened in the characterStore state;
		// onInPurchaseDialogFromStore records them unconditionally.
		if (gs == GameController.gameState.characterStore)
		{
			_isBackFromPurchasePage = true;
			_isBackFromPurchaseWithUpgradePage = _isInUpgradePanel;
		}
	}
	
	private void onInPurchaseDialogFromStore()
	{
		_isBackFromPurchasePage = true;
		_isBackFromPurchaseWithUpgradePage = _isInUpgradePanel;
	}
	
	/// <summary>
	/// Saves the equip flag to PlayerData and shows or hides the piece on the current preview
	/// model. Other utility types change nothing, but when enable is true the activation animation
	/// still plays.
	/// </summary>
	private void enableUtil(UpgradeBtnController.UtilityType utilityType, bool enable)
	{
		switch (utilityType)
		{
		case UpgradeBtnController.UtilityType.Helmet:
			PlayerData.isUtilsHelmetEquipied = enable;
			_playerController.enableHelmet(enable);
			break;
		case UpgradeBtnController.UtilityType.Boots:
			PlayerData.isUtilsBootsEquipied = enable;
			_playerController.enableBoots(enable);
			break;
		case UpgradeBtnController.UtilityType.Shield:
			PlayerData.isUtilsShieldEquipied = enable;
			_playerController.enableShield(enable);
			break;
		}
		
		if (enable)
		{
			_playerController.playRandomAnimation(_playerController.clipsActivated);
			_playerController.playRandomAnimationQueued(_playerController.clipsIdle);
		}
	}
	
	public void switchToNextCharacter()
	{
		// Wraps around: with 3 entries, index 2 goes to index 0. If the current type is not in
		// previewOrder, nothing happens.
		for (int i=0; i<previewOrder.Length; i++)
		{
			if (_currentSelectedCharType == previewOrder[i])
			{
				if (i == previewOrder.Length - 1)
				{
					switchCharacter(previewOrder[0]);
				}
				else
				{
					switchCharacter(previewOrder[i+1]);
				}
				break;
			}
		}
	}
	
	public void switchToPreviousCharacter()
	{
		// Wraps the other way: index 0 goes to the last entry.
		for (int i=0; i<previewOrder.Length; i++)
		{
			if (_currentSelectedCharType == previewOrder[i])
			{
				if (i == 0)
				{
					switchCharacter(previewOrder[previewOrder.Length-1]);
				}
				else
				{
					switchCharacter(previewOrder[i-1]);
				}
				break;
			}
		}
	}
	
	public void toUpgradeMode()
	{
		cameraController.camMode = CameraController.cameraMode.characterStore_upgrade;
		// Uses the selected character's upgrade camera target; an unknown type throws.
		cameraController.targetTransform = _characterData[_currentSelectedCharType].camFocusPoint_upgrade;
	}
	
	public void toNormalMode()
	{
		cameraController.camMode = CameraController.cameraMode.characterStore;
		cameraController.targetTransform = _characterData[_currentSelectedCharType].camFocusPoint;
	}
	
	public void enableShop(bool b)
	{
		if (b)
		{
			// Cancels a pending closeShop, so closing and reopening within one second does not
			// deactivate the roots that were just activated.
			CancelInvoke("closeShop");
			ui_Camera.enabled = true;
			ui_CameraDetector.enabled = true;
			root_objects.SetActiveRecursively(true);
			root_UI.SetActiveRecursively(true);
			goBtn.SetActiveRecursively(gameController.isRestartingGame);
			
			// Normally opens on the saved character. After a purchase dialog it opens on the
			// character that was being viewed, even if that character is locked.
			if (!_isBackFromPurchasePage)
			{
				switchCharacter(PlayerData.currentCharacter);
			}
			else
			{
				switchCharacter(_currentSelectedCharType);
			}
			
			// On the first visit, opens the upgrade panel and starts the tutorial at page 0. A
			// restart, or a return from a purchase dialog with the panel open, reopens only the
			// panel.
			if (PlayerData.isFirstTimeInCharStore)
			{
				displayUpgradeWhenLogin();
				_currentTutorPage = 0;
				StartCoroutine("startTutorial");
			}
			else if (gameController.isRestartingGame || _isBackFromPurchaseWithUpgradePage)
			{
				displayUpgradeWhenLogin();
			}
			
			_isBackFromPurchasePage = false;
			_isBackFromPurchaseWithUpgradePage = false;
		}
		else
		{
			// The tutorial can run only on the first visit, so only then is it stopped and hidden.
			if (PlayerData.isFirstTimeInCharStore)
			{
				StopCoroutine("startTutorial");
				tutor_UI.SetActiveRecursively(false);
				tutor_Cam.enabled = false;
			}
			
			resetUpgrade();
			// The cameras go off at once so the store takes no input. The roots are deactivated
			// one second later by closeShop, unless a reopen cancels that call.
			ui_Camera.enabled = false;
			ui_CameraDetector.enabled = false;
			Invoke("closeShop", 1.0f);
		}
	}
	
	private void closeShop()
	{
		root_objects.SetActiveRecursively(false);
		root_UI.SetActiveRecursively(false);
	}

	private void resetUpgrade()
	{
		if (_isInUpgradePanel)
		{
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
			enableUpgradePanel(false);
		}
	}

	private void displayUpgradeWhenLogin()
	{
		// Marks the panel open before enableUpgradePanel, which resets the flag again for a locked
		// character.
		_isInUpgradePanel = true;
		characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.Play(true);
		enableUpgradePanel(true);
	}
	
	private void updateShopPageInfo()
	{
		updateCharPrice();
		updateNextPreviousPageBtn();
		updateCurrentPageDisplayText();
		updateOwnedCoin();
		updateLockCharacterIcon();
		// Runs last because it can call enableUpgradePanel, which refreshes upgrade items and
		// moves the camera for the new character.
		initStoreUpgradeBtn();
	}
	
	private void updateCharPrice()
	{
		storeCharacter.updatePriceBtn(_currentSelectedCharType);
	}
	
	private void updateCharUpgradeItem()
	{
		for (int i=0; i<upgradeBtnController.Length; i++)
		{
			upgradeBtnController[i].initUpgradeBtn();
		}
	}
	
	private void enableUpgradePanel(bool b)
	{
		// A locked character cannot have the panel open: any request closes it, disables both
		// tweens, plays the hide tween and returns the camera to normal.
		if (!PlayerData.getCharacterUnlocked(_currentSelectedCharType))
		{
			_isInUpgradePanel = false;
			characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = false;
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = false;
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
			toNormalMode();
			return;
		}
		
		// For unlocked characters, only the tween for the opposite action stays enabled: open
		// enables the hide tween, and closed enables the display tween.
		if (b)
		{
			_isInUpgradePanel = true;
			updateCharUpgradeItem();
			characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = false;
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = true;
			toUpgradeMode();
		}
		else
		{
			_isInUpgradePanel = false;
			characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = true;
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = false;
			toNormalMode();
		}
	}
	
	public void toggleUpgradePanel()
	{
		enableUpgradePanel(!_isInUpgradePanel);
	}

	private void initStoreUpgradeBtn()
	{
		// The button is active only for unlocked characters. Reapplying the current panel state
		// makes the camera and upgrade items follow the newly selected character.
		upGradeBtn.SetActiveRecursively(PlayerData.getCharacterUnlocked(_currentSelectedCharType));
		
		if (PlayerData.getCharacterUnlocked(_currentSelectedCharType))
		{
			characterStoreUpgradeBtn.canClick = true;
			uiLabel_upgrade.color = _unlockedColor;
			uis_upgrade.color = _unlockedColor;
			enableUpgradePanel(_isInUpgradePanel);
		}
		else
		{
			characterStoreUpgradeBtn.canClick = false;
			uiLabel_upgrade.color = _lockedColor;
			uis_upgrade.color = _lockedColor;
			// For a locked character with the panel open, the hide tween is played before closing.
			if (_isInUpgradePanel)
			{
				characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
				enableUpgradePanel(false);
			}
			else
			{
				enableUpgradePanel(_isInUpgradePanel);
			}
		}
	}

	private void updateLockCharacterIcon()
	{
		uis_lockCharacter.enabled = !PlayerData.getCharacterUnlocked(_currentSelectedCharType);
	}
	
	/// <summary>
	/// The buttons do not wrap. Previous hides at index 0, and next hides at the last index: with 4
	/// characters at index 3, 3 &lt; 3 is false. A position of -1 leaves both visible.
	/// </summary>
	private void updateNextPreviousPageBtn()
	{
		bool visible;
		visible = (getCurrentCharacterPos()==0)?false:true;
		previousBtn.enabled = visible;
		previousBtnColl.enabled = visible;
		
		visible = (getCurrentCharacterPos()<getTotalCharactersInStore()-1)?true:false;
		nextBtn.enabled = visible;
		nextBtnColl.enabled = visible;
	}
	
	private void updateCurrentPageDisplayText()
	{
		// Shows a 1-based page: index 0 of 4 displays "1/4".
		uiLabel_CharcterPage.text = (getCurrentCharacterPos()+1).ToString()+"/"+getTotalCharactersInStore().ToString();
	}
	
	public void updateOwnedCoin()
	{
		// Groups thousands: 12345 shows as 12,345 under a comma-separated culture.
		uiLabel_OwnedCoins.text = PlayerData.availableCoins.ToString("#,##0");
	}
	
	public int getCurrentCharacterPos()
	{
		for (int i=0; i<previewOrder.Length; i++)
		{
			if (_currentSelectedCharType == previewOrder[i])
				return i;
		}
		
		return -1;
	}
	
	public int getTotalCharactersInStore()
	{
		return previewOrder.Length;
	}
	
	public PlayerController.playerCharacters getCurrentPlayerCharacters()
	{
		return _currentSelectedCharType;
	}
	
	private void switchCharacter(PlayerController.playerCharacters charType)
	{
		// Only unlocked types become PlayerData.currentCharacter, so browsing a locked character
		// keeps the saved choice.
		if (PlayerData.getCharacterUnlocked(charType))
		{
			PlayerData.currentCharacter = charType;
		}
		
		_currentSelectedCharType = charType;
		_playerController = _characterData[charType].playerController;
		_playerController.enableWings(false);
		
		// Upgrades show only on the saved character; other models have boots, helmet and shield
		// hidden. Wings are always off in the store.
		if (PlayerData.currentCharacter == charType)
		{
			_playerController.checkAndEnableUpgrades();
		}
		else
		{
			_playerController.enableBoots(false);
			_playerController.enableHelmet(false);
			_playerController.enableShield(false);
		}
		
		_playerController.playRandomAnimation(_playerController.clipsActivated);
		_playerController.playRandomAnimationQueued(_playerController.clipsIdle);
		
		updateShopPageInfo();
	}
	
	/// <summary>
	/// Activates the tutorial UI, then waits one frame before showing the first page and enabling
	/// the tutorial camera.
	/// </summary>
	private IEnumerator startTutorial()
	{
		tutor_UI.SetActiveRecursively(true);
		yield return null;
		
		initTutor();
		
		tutor_Cam.enabled = true;
	}
	
	private void initTutor()
	{
		activeTutor(_currentTutorPage);
	}
	
	private void disableTutor()
	{
		for (int i=0; i<characterStoreTutorData.Length; i++)
		{
			CharacterStoreTutorData ctd = characterStoreTutorData[i];
			ctd.characterTutorPage.SetActiveRecursively(false);
			if (tt_shadowPage.gameObject.active)
			{
				tt_shadowPage.gameObject.SetActiveRecursively(false);
			}
		}

	}
	
	private void activeTutor(int page)
	{
		// Going past the last page hides the tutorial and clears the first-visit flag, so later
		// visits skip it.
		if (page >= characterStoreTutorData.Length)
		{
			tutor_UI.SetActiveRecursively(false);
			tutor_Cam.enabled = false;
			PlayerData.isFirstTimeInCharStore = false;
			return;
		}
		// Only the requested page stays active, and its own tween restarts from the start.
		for (int i=0; i<characterStoreTutorData.Length; i++)
		{
			CharacterStoreTutorData ctd = characterStoreTutorData[i];
			ctd.characterTutorPage.SetActiveRecursively(i == page);
			if ((i == page) && (ctd.tt_tutor != null))
			{
				ctd.tt_tutor.Reset();
				ctd.tt_tutor.Play(true);
			}
		}
		
		CharacterStoreTutorData ctdTemp = characterStoreTutorData[page];
		// Retargets the shared shadow tween only for pages with a start point; otherwise the
		// shadow keeps its last state.
		if (ctdTemp.characterShadowStart != null)
		{
			if (!tt_shadowPage.gameObject.active)
			{
				tt_shadowPage.gameObject.SetActiveRecursively(true);
			}
			tt_shadowPage.from = ctdTemp.characterShadowStart;
			tt_shadowPage.to = ctdTemp.characterShadowEnd;
			tt_shadowPage.Reset();
			tt_shadowPage.Play(true);
		}
	}
	
	public void clickedTutorNextPage()
	{
		// Each click advances one page; the page after the last ends the tutorial.
		_currentTutorPage++;
		activeTutor(_currentTutorPage);
	}
}
