/*
 * Builds the character store around one CharacterShopController, which gameController keeps. The
 * store has a row of character previews with camera focus points, a store UI under _ui (arrows,
 * buy button, upgrade panel and Go button), and a first-visit tutorial. It also gives the title
 * and game over a button that opens the store, and builds the not-enough-coins pop-up. The
 * previews, UI, tutorial and pop-up go on the hidden list, so they start inactive.
 */
using UnityEngine;

/// <summary>
/// The character store: a preview of each character with its camera focus points, the store's UI
/// with the upgrade panel and the first visit's tutorial, the not-enough-coins pop-up, and the
/// buttons that open the store from the title and game over.
/// </summary>
public static partial class SceneBuilder
{
	static void buildStore()
	{
		GameObject store = obj("CharacterStore", null);
		CharacterShopController shop = store.AddComponent<CharacterShopController>();
		shop.gameController = gameController;
		shop.cameraController = gameController.cameraController;
		gameController.characterShopController = shop;
		
		GameObject objects = obj("CharacterStoreObjects", store);
		shop.root_objects = objects;
		// previewOrder fixes the browsing order. storeCharacterData is sized from it and filled at
		// the same index.
		shop.previewOrder = new PlayerController.playerCharacters[] {
			PlayerController.playerCharacters.hamster, PlayerController.playerCharacters.lizard,
			PlayerController.playerCharacters.panda, PlayerController.playerCharacters.rabbit,
			PlayerController.playerCharacters.penguin_xmas, PlayerController.playerCharacters.penguin };
		shop.storeCharacterData = new CharacterShopController.CharacterData[shop.previewOrder.Length];
		for(int i = 0; i < shop.previewOrder.Length; i++) {
			GameObject preview = obj("Preview_" + shop.previewOrder[i], objects);
			// Previews stand 3 units apart along x. The penguin, sixth at i = 5, stands at x = 15.
			preview.transform.position = new Vector3(i * 3f, 0f, -50f);
			CharacterShopController.CharacterData data = new CharacterShopController.CharacterData();
			data.charType = shop.previewOrder[i];
			data.playerController = character(preview, false);
			// The focus points are children, so they follow their preview. The lizard's sits at
			// (3, 1, -50), and its upgrade-view point at (3.5, 1, -50).
			data.camFocusPoint = obj("CamFocus", preview).transform;
			data.camFocusPoint.localPosition = new Vector3(0f, 1f, 0f);
			data.camFocusPoint_upgrade = obj("CamFocusUpgrade", preview).transform;
			data.camFocusPoint_upgrade.localPosition = new Vector3(0.5f, 1f, 0f);
			shop.storeCharacterData[i] = data;
		}
		_hidden.Add(objects);
		
		GameObject ui = obj("CharacterStoreUI", _ui);
		shop.root_UI = ui;
		GameObject uiCamera = obj("CharacterStoreCamera", ui);
		// The store UI has its own camera with NGUI's UICamera, which sends taps to the colliders
		// it sees. The tutorial's viewport takes this camera as its source, so buildStoreTutorial
		// must run after this.
		shop.ui_Camera = uiCamera.AddComponent<Camera>();
		shop.ui_CameraDetector = uiCamera.AddComponent<UICamera>();
		label("CharacterStoreTitle", ui, "Characters");
		shop.uiLabel_CharcterPage = label("PageLabel", ui, string.Empty);
		shop.uiLabel_OwnedCoins = label("OwnedCoinsLabel", ui, string.Empty);
		shop.uis_lockCharacter = obj("LockIcon", ui).AddComponent<UISlicedSprite>();
		// Each arrow hands the store its sprite and, through the out parameter, its collider.
		shop.nextBtn = shopButton("NextButton", ui, shop, CharacterShopBtn.CharacterShopBtnType.Next, out shop.nextBtnColl);
		shop.previousBtn = shopButton("PreviousButton", ui, shop, CharacterShopBtn.CharacterShopBtnType.Previous, out shop.previousBtnColl);
		// Back takes the game back to where the store was opened, which closes the store; a
		// CharacterShopBtn's Back would close it under the not-enough-coins pop-up too.
		button("StoreBackButton", ui, GuiEvents.GuiEventType.BackMenuFromCharacterStore);
		
		GameObject buy = obj("BuyButton", ui);
		buy.AddComponent<BoxCollider>();
		buy.AddComponent<AudioSource>();
		shop.storeCharacter = buy.AddComponent<StoreCharacter>();
		shop.storeCharacter.costLabel = label("PriceLabel", buy, string.Empty);
		shop.storeCharacter.audioChing = clip("ching");
		shop.storeCharacter.audioActivate = clip("click");
		
		GameObject panel = obj("UpgradePanel", ui);
		// tweenScale returns a disabled tween from 0.01 to 1 over 0.3 s. Copying its from into
		// localScale makes the panel start at 1% size until a tween plays.
		panel.transform.localScale = tweenScale(panel, new Vector3(0.01f, 0.01f, 0.01f), Vector3.one, 0.3f).from;
		shop.upgradeBtnController = new UpgradeBtnController[] {
			upgradeButton("Helmet", panel, UpgradeBtnController.UtilityType.Helmet),
			upgradeButton("Boots", panel, UpgradeBtnController.UtilityType.Boots),
			upgradeButton("Shield", panel, UpgradeBtnController.UtilityType.Shield) };
		
		// The panel's tweens come first, so a tap plays the one enabled before the store swaps them.
		GameObject upgrade = obj("UpgradeButton", ui);
		shop.upGradeBtn = upgrade;
		upgrade.AddComponent<BoxCollider>();
		upgrade.AddComponent<AudioSource>();
		shop.uis_upgrade = upgrade.AddComponent<UISlicedSprite>();
		UIButtonTween display = upgrade.AddComponent<UIButtonTween>();
		display.tweenTarget = panel;
		// The hide tween drives the same TweenScale in reverse, from 1 back to 0.01 over 0.3 s.
		UIButtonTween hide = upgrade.AddComponent<UIButtonTween>();
		hide.tweenTarget = panel;
		hide.playDirection = AnimationOrTween.Direction.Reverse;
		CharacterStoreUpgradeBtn upgradeBtn = upgrade.AddComponent<CharacterStoreUpgradeBtn>();
		upgradeBtn.characterShopController = shop;
		upgradeBtn.uiBtnTween_DisplayUpgrade = display;
		upgradeBtn.uiBtnTween_HideUpgrade = hide;
		upgradeBtn.audioActivate = clip("click");
		upgradeBtn.audioError = clip("error");
		shop.characterStoreUpgradeBtn = upgradeBtn;
		shop.uiLabel_upgrade = label("UpgradeLabel", upgrade, "Upgrade");
		
		shop.goBtn = button("GoButton", ui, GuiEvents.GuiEventType.CharStoreToStart);
		label("GoLabel", shop.goBtn, "Go");
		_hidden.Add(ui);
		
		buildStoreTutorial(shop);
		
		label("CharacterStoreLabel", button("CharacterStoreButton", _title, GuiEvents.GuiEventType.CharacterStore), "Characters");
		label("CharacterStoreLabel", button("CharacterStoreButton", _gameOver, GuiEvents.GuiEventType.CharacterStore), "Characters");
		
		GameObject popUp = dialog("NotEnoughCoins", "notEnoughCoinsTweeningFinish", out gameController.uibt_notEnoughCoins);
		gameController.go_notEnoughCoins = popUp;
		label("NotEnoughCoinsLabel", popUp, "Not enough coins");
		GameObject close = obj("NotEnoughCoinsClose", popUp);
		close.AddComponent<BoxCollider>();
		close.AddComponent<AudioSource>();
		close.AddComponent<PopUpBtn>().audioActivate = clip("click");
		label("GetCoinsLabel", button("GetCoinsButton", popUp, GuiEvents.GuiEventType.IAP), "Get coins");
		_hidden.Add(popUp);
	}
	
	/// <summary>
	/// The first visit's pages, each shown in turn by a tap, with the shadow that moves between them.
	/// </summary>
	static void buildStoreTutorial(CharacterShopController shop)
	{
		// The tutorial sits under _ui beside the store UI, and its camera starts disabled.
		GameObject tutor = obj("CharacterStoreTutorial", _ui);
		shop.tutor_UI = tutor;
		GameObject tutorCamera = obj("TutorialCamera", tutor);
		shop.tutor_Cam = tutorCamera.AddComponent<Camera>();
		shop.tutor_Cam.enabled = false;
		UIViewport viewport = tutorCamera.AddComponent<UIViewport>();
		// UIViewport fits the tutorial camera to the area between the two corners as seen by the
		// store camera: 400 wide by 300 tall, around the centre.
		viewport.sourceCamera = shop.ui_Camera;
		viewport.topLeft = obj("TutorialTopLeft", tutor).transform;
		viewport.topLeft.position = new Vector3(-200f, 150f, 0f);
		viewport.bottomRight = obj("TutorialBottomRight", tutor).transform;
		viewport.bottomRight.position = new Vector3(200f, -150f, 0f);
		
		shop.tt_shadowPage = obj("TutorialShadow", tutor).AddComponent<TweenTransform>();
		shop.tt_shadowPage.enabled = false;
		string[] pages = {
			"Browse the characters with the arrows",
			"Buy gear for an owned character",
			"Tap a piece's toggle to put it on or take it off" };
		shop.characterStoreTutorData = new CharacterShopController.CharacterStoreTutorData[pages.Length];
		for(int i = 0; i < pages.Length; i++) {
			CharacterShopController.CharacterStoreTutorData data = new CharacterShopController.CharacterStoreTutorData();
			data.characterTutorPage = obj("TutorialPage" + (i + 1), tutor);
			label("TutorialText", data.characterTutorPage, pages[i]);
			// The last page keeps the shadow where the page before left it.
			if(i < pages.Length - 1) {
				data.characterShadowStart = obj("ShadowStart", data.characterTutorPage).transform;
				data.characterShadowEnd = obj("ShadowEnd", data.characterTutorPage).transform;
				// Each shadow end lies 100 units below the last: y = -100 on page 1 and -200 on
				// page 2.
				data.characterShadowEnd.position = new Vector3(0f, -100f * (i + 1), 0f);
			}
			// Only the first page slides in.
			if(i == 0) {
				data.tt_tutor = data.characterTutorPage.AddComponent<TweenTransform>();
				data.tt_tutor.from = obj("PageFrom", tutor).transform;
				// The first page slides in from x = 400 to PageTo. Both points sit under the
				// tutorial root, not the page, so they do not move with it.
				data.tt_tutor.from.position = new Vector3(400f, 0f, 0f);
				data.tt_tutor.to = obj("PageTo", tutor).transform;
				data.tt_tutor.enabled = false;
			}
			shop.characterStoreTutorData[i] = data;
		}
		
		GameObject next = obj("TutorialNextButton", tutor);
		next.AddComponent<BoxCollider>();
		next.AddComponent<AudioSource>();
		CharacterStoreTutorBtn tutorBtn = next.AddComponent<CharacterStoreTutorBtn>();
		tutorBtn.characterShopController = shop;
		tutorBtn.audioClip = clip("click");
		_hidden.Add(tutor);
	}
	
	/// <summary>
	/// Builds a store arrow from a collider, an audio source, and a CharacterShopBtn of the given
	/// type with a click clip. It returns the sprite and passes the collider out.
	/// </summary>
	static UISlicedSprite shopButton(string name, GameObject parent, CharacterShopController shop, CharacterShopBtn.CharacterShopBtnType type, out BoxCollider collider)
	{
		GameObject go = obj(name, parent);
		collider = go.AddComponent<BoxCollider>();
		go.AddComponent<AudioSource>();
		CharacterShopBtn btn = go.AddComponent<CharacterShopBtn>();
		btn.characterShopController = shop;
		btn.characterShopBtnType = type;
		btn.audioActivate = clip("click");
		return go.AddComponent<UISlicedSprite>();
	}
	
	/// <summary>
	/// A gear piece's upgrade button, with its labels and its equip toggle.
	/// </summary>
	static UpgradeBtnController upgradeButton(string piece, GameObject panel, UpgradeBtnController.UtilityType type)
	{
		// tapTarget gives the button a collider, so NGUI can send it taps.
		UpgradeBtnController btn = tapTarget<UpgradeBtnController>(piece + "Upgrade", panel);
		btn.gameController = gameController;
		btn.utilityType = type;
		// Prices double from 500 to 8000, and maxLevel follows their count, 5. At level 0 the
		// button asks 500, at level 4 it asks 8000, and at level 5 it shows MAX.
		btn.prices = new int[] { 500, 1000, 2000, 4000, 8000 };
		btn.maxLevel = btn.prices.Length;
		btn.uiLabel_level = label(piece + "Level", btn.gameObject, string.Empty);
		btn.uiLabel_price = label(piece + "Price", btn.gameObject, string.Empty);
		// The equip toggle is a sibling in the panel, not a child of the upgrade button, and it
		// points back to that button. Its label is stored on the upgrade button, which writes On
		// or Off there.
		UpgradeEquipBtn equip = tapTarget<UpgradeEquipBtn>(piece + "Equip", panel);
		equip.upgradeBtnController = btn;
		btn.uiLabel_equip = label(piece + "EquipLabel", equip.gameObject, string.Empty);
		return btn;
	}
}
