/*
 * Builds the menu layer: shared objects (localization, fonts, purchases, FPS, the title camera
 * orbit), the buttons that raise GuiEvents from the title, pause and game over dialogs, and the
 * menu dialogs themselves. Each menu dialog comes from menu(), which wraps dialog() with a title,
 * a back button and an entry in _hidden, and lists that scroll get a disabled drag camera from
 * dragCamera(). The code reads _title, _pause, _gameOver, the player and the title camera target,
 * so buildRun must have run first. The daily bonus card is built last, through buildDailyBonus().
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The menus: their buttons on the title, pause and game over dialogs, the options, stats,
/// missions list, store, coin packs and daily bonus dialogs, localization, purchases, the
/// version label, the FPS overlay and the title camera's orbit.
/// </summary>
public static partial class SceneBuilder
{
	static void buildMenus()
	{
		// No language table: a key is its own English text, in the English font.
		obj("Localization", null).AddComponent<Localization>();
		// The font list has only the English entry, a UIFont made on a child of the Fonts object.
		LocalizedFontSettings fonts = obj("Fonts", null).AddComponent<LocalizedFontSettings>();
		UILocalizedFont englishFont = new UILocalizedFont();
		englishFont.language = "English";
		englishFont.font = obj("EnglishFont", fonts.gameObject).AddComponent<UIFont>();
		fonts.fonts = new List<UILocalizedFont> { englishFont };
		
		obj("PurchaseController", null).AddComponent<PurchaseController>();
		obj("FPS", null).AddComponent<FPS>();
		// The orbit component goes on the title camera's target and circles the runner at distance
		// 3 and speed 15; both objects are made in buildRun.
		Camera_Orbit orbit = gameController.titleCameraTarget.gameObject.AddComponent<Camera_Orbit>();
		orbit.target = gameController.playerController.gameObject;
		orbit.orbitDistance = 3f;
		orbit.orbitSpeed = 15f;
		
		UILabel version = label("VersionLabel", _title, string.Empty);
		// VersionNum is pointed at the label on its own object.
		version.gameObject.AddComponent<VersionNum>().uiLabel_VersionNum = version;
		// Button names repeat across dialogs, such as StatsButton on both title and game over;
		// each lives under a different parent, and the GuiEvents type, not the name, sets what a
		// tap raises.
		button("OptionsButton", _title, GuiEvents.GuiEventType.Options);
		button("StatsButton", _title, GuiEvents.GuiEventType.Stats);
		button("MissionsButton", _title, GuiEvents.GuiEventType.Mission);
		button("StoreButton", _title, GuiEvents.GuiEventType.Store);
		button("CoinsButton", _title, GuiEvents.GuiEventType.IAP);
		button("DailyBonusButton", _title, GuiEvents.GuiEventType.DailyBonus);
		button("PrivacyButton", _title, GuiEvents.GuiEventType.Privacy);
		button("OptionsButton", _pause, GuiEvents.GuiEventType.Options);
		button("MissionsButton", _pause, GuiEvents.GuiEventType.Mission);
		button("StatsButton", _gameOver, GuiEvents.GuiEventType.Stats);
		button("MissionsButton", _gameOver, GuiEvents.GuiEventType.Mission);
		button("StoreButton", _gameOver, GuiEvents.GuiEventType.Store);
		button("CoinsButton", _gameOver, GuiEvents.GuiEventType.IAP);
		
		GameObject options = menu("Options", "Options", "optionsTweeningFinish", out gameController.uibt_options);
		gameController.go_options = options;
		gameController.uiDragCam_options = dragCamera(options);
		gameController.uiSlider_soundVolume = slider("SoundVolumeSlider", options, "Sound volume", "onSoundVolumeSlider");
		gameController.uiSlider_sensitivity = slider("SensitivitySlider", options, "Sensitivity", "onSensitivitySlider");
		
		GameObject stats = menu("Stats", "Stats", "statsTweeningFinish", out gameController.uibt_stats);
		gameController.go_stats = stats;
		gameController.uiLabel_stats = label("StatsLabel", stats, string.Empty);
		
		GameObject missions = menu("Missions", "Missions", "missionTweeningFinish", out gameController.uibt_missions);
		gameController.go_missions = missions;
		gameController.uiDragCam_missions = dragCamera(missions);
		// MissionsViewController gets an empty list for the buttons it makes, the row prefab from
		// missionRow() as its template, the page to place them on, and the same drag camera stored
		// on gameController.
		MissionsViewController missionsView = missions.AddComponent<MissionsViewController>();
		missionsView.missionBtnList = new List<GameObject>();
		missionsView.go_MissionBtn = missionRow();
		missionsView.scrollPageTrans = obj("MissionsPage", missions).transform;
		missionsView.uiDragCam = gameController.uiDragCam_missions;
		
		GameObject store = menu("Store", "Store", "storeTweeningFinish", out gameController.uibt_store);
		gameController.go_store = store;
		gameController.uiDragCam_store = dragCamera(store);
		gameController.uiLabel_storeCoins = label("StoreCoinsLabel", store, string.Empty);
		// One price table for the five power-ups, as the gear has: prices[0] buys level 1.
		int[] powerupPrices = { 250, 500, 1000, 2000, 4000 };
		// Walks PowerupType values from Boost to CoinValue inclusive, in enum order. Every button
		// shares the one powerupPrices array, so changing a price changes it for all of them.
		// maxLevel is the array length, 5, so level 3 costs prices[2], 1000.
		for(PowerupsController.PowerupType type = PowerupsController.PowerupType.Boost; type <= PowerupsController.PowerupType.CoinValue; type++) {
			PowerupUpgradeBtn btn = tapTarget<PowerupUpgradeBtn>(type + "Upgrade", store);
			btn.gameController = gameController;
			btn.powerupType = type;
			btn.prices = powerupPrices;
			btn.maxLevel = powerupPrices.Length;
			btn.uiLabel_level = label(type + "Level", btn.gameObject, string.Empty);
			btn.uiLabel_price = label(type + "Price", btn.gameObject, string.Empty);
		}
		
		GameObject iap = menu("IAP", "Coin packs", "iapTweeningFinish", out gameController.uibt_IAP);
		gameController.go_IAP = iap;
		gameController.uiDragCam_IAP = dragCamera(iap);
		gameController.iapViewController = iap.AddComponent<IAPViewController>();
		// Walks IAPType from Pack1 to Free inclusive; packs are named after their enum value,
		// while Free is named FreeCoinsButton and is also handed to the view controller as
		// go_FreeCoinBtn.
		for(IAPBtn.IAPType type = IAPBtn.IAPType.Pack1; type <= IAPBtn.IAPType.Free; type++) {
			GameObject pack = obj(type == IAPBtn.IAPType.Free ? "FreeCoinsButton" : type.ToString(), iap);
			pack.AddComponent<BoxCollider>();
			pack.AddComponent<AudioSource>();
			IAPBtn btn = pack.AddComponent<IAPBtn>();
			btn.iapType = type;
			// Each pack has its own AudioSource for the ching clip.
			btn.audioChing = clip("ching");
			if(type == IAPBtn.IAPType.Free) gameController.iapViewController.go_FreeCoinBtn = pack;
		}
		
		// The daily bonus card is built last and goes through menu() like the others.
		buildDailyBonus();
	}
	
	/// <summary>
	/// A menu dialog with its title and a button back to where it was opened from; it starts hidden.
	/// </summary>
	static GameObject menu(string name, string title, string callback, out UIButtonTween tween)
	{
		GameObject go = dialog(name, callback, out tween);
		label(name + "Title", go, title);
		// The back button raises ToPreviousState rather than a fixed target, so a dialog such as
		// Options can return to the title or to the pause menu, both of which open it.
		button(name + "Back", go, GuiEvents.GuiEventType.ToPreviousState);
		_hidden.Add(go);
		return go;
	}
	
	/// <summary>
	/// An options slider with its title; it tells the GameController what it is moved to.
	/// </summary>
	static UISlider slider(string name, GameObject parent, string title, string functionName)
	{
		UISlider s = tapTarget<UISlider>(name, parent);
		// UISlider sends its value to the method named functionName on eventReceiver, so the name,
		// such as onSoundVolumeSlider, must match a method on the GameController's object.
		s.eventReceiver = gameController.gameObject;
		s.functionName = functionName;
		label(name + "Label", s.gameObject, title);
		return s;
	}
	
	/// <summary>
	/// The camera that drags a dialog's list; dragging is enabled once the dialog is shown.
	/// </summary>
	static UIDraggableCamera dragCamera(GameObject dialog)
	{
		// The drag camera is a child named after its dialog, such as OptionsDragCamera.
		GameObject go = obj(dialog.name + "DragCamera", dialog);
		go.AddComponent<Camera>();
		UIDraggableCamera cam = go.AddComponent<UIDraggableCamera>();
		cam.enabled = false;
		return cam;
	}
	
	/// <summary>
	/// The missions list's row: the mission's localized name and info, and whether it is done.
	/// </summary>
	static GameObject missionRow()
	{
		// The row is a prefab used as a template by MissionsViewController; UIDragCamera lets a
		// drag on a row move the list's camera.
		GameObject row = prefab("MissionRow");
		row.AddComponent<UIDragCamera>();
		Mission mission = row.AddComponent<Mission>();
		mission.missionName = label("MissionName", row, string.Empty);
		mission.missionName.gameObject.AddComponent<UILocalizeWithFont>();
		mission.missionInfo = label("MissionInfo", row, string.Empty);
		mission.missionInfo.gameObject.AddComponent<UILocalizeWithFont>();
		// Both the done and the not-done sprite are built on every row; Mission keeps a reference
		// to each.
		mission.spriteDone = obj("Done", row).AddComponent<UISprite>();
		mission.spriteDone.spriteName = "mission_done";
		label("DoneLabel", mission.spriteDone.gameObject, "done");
		mission.spriteNotDone = obj("NotDone", row).AddComponent<UISprite>();
		mission.spriteNotDone.spriteName = "mission_not_done";
		label("NotDoneLabel", mission.spriteNotDone.gameObject, "not done");
		return row;
	}
	
	/// <summary>
	/// The daily bonus card: three stamps whose hide tweens chain into the treasure, the gift and
	/// its "+1", and the debug buttons.
	/// </summary>
	static void buildDailyBonus()
	{
		// The card is the event receiver for the stamp, treasure and +1 tweens below, so the
		// DailyBonusController on it is where their callbacks arrive.
		GameObject card = menu("DailyBonus", "Daily bonus", "dailyBonusTweeningFinish", out gameController.uibt_dailyBonus);
		gameController.go_dailyBonus = card;
		DailyBonusController dbc = card.AddComponent<DailyBonusController>();
		gameController.dailyBonusController = dbc;
		
		// finished[i] is stamp i+1's callback; the same name serves both its show and its hide
		// tween, so the card gets one message name either way.
		string[] finished = { "coinOneFinishTweening", "coinTwoFinishTweening", "coinThreeFinishTweening" };
		dbc.dialogInfo_Stamp = new DialogInfo[3];
		for(int i = 0; i < 3; i++) {
			GameObject stamp = obj("Stamp" + (i + 1), card);
			stamp.AddComponent<UISprite>().spriteName = "stamp";
			label("StampLabel", stamp, "Stamp " + (i + 1));
			DialogInfo info = stamp.AddComponent<DialogInfo>();
			// A stamp grows from 0.01 to full size in 0.25 s; its easing is then set to BounceIn
			// on the TweenScale read back from the stamp.
			info.uib_Display = scaleTween(stamp, new Vector3(0.01f, 0.01f, 0.01f), Vector3.one, 0.25f, card, finished[i]);
			stamp.GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
			// The hide tween targets the stamp itself and plays in Reverse, shrinking it back
			// along the same TweenScale.
			info.uib_Hide = stamp.AddComponent<UIButtonTween>();
			info.uib_Hide.tweenTarget = stamp;
			info.uib_Hide.playDirection = AnimationOrTween.Direction.Reverse;
			info.uib_Hide.eventReceiver = card;
			info.uib_Hide.callWhenFinished = finished[i];
			dbc.dialogInfo_Stamp[i] = info;
		}
		
		GameObject treasure = obj("Treasure", card);
		dbc.uiss_Treasure = treasure.AddComponent<UISlicedSprite>();
		dbc.uiss_Treasure.spriteName = "treasure";
		// The treasure pulses from 1 to 1.3 and reports treasureFinishAnimation to the card; its
		// smoke is a child particle system.
		dbc.uibt_Treasure = scaleTween(treasure, Vector3.one, new Vector3(1.3f, 1.3f, 1.3f), 0.25f, card, "treasureFinishAnimation");
		dbc.ps_smoke = obj("Smoke", treasure).AddComponent<ParticleSystem>();
		
		dbc.go_GiftIcon = obj("GiftIcon", card);
		dbc.uis_bonusIcon = dbc.go_GiftIcon.AddComponent<UISprite>();
		// The gift icon's tween has no receiver and no callback, so nothing is told when it ends.
		dbc.uibt_GiftIcon = scaleTween(dbc.go_GiftIcon, new Vector3(0.1f, 0.1f, 0.1f), Vector3.one, 0.25f, null, null);
		dbc.bonusGiftIconName = new string[] { "gift_resurrect", "gift_ahead1000", "gift_ahead2500" };
		dbc.uiLabel_IncreaseItem = label("IncreaseLabel", card, string.Empty);
		// The +1 label grows from half size and reports getBonusGiftTweeningFinish to the card
		// when done.
		dbc.uibt_IncreaseItem = scaleTween(dbc.uiLabel_IncreaseItem.gameObject, new Vector3(0.5f, 0.5f, 0.5f), Vector3.one, 0.25f, card, "getBonusGiftTweeningFinish");
		
		// Four debug buttons under the card, each tied to one debugdb action and given both the
		// controller and gameController.
		debugButton("AddDayButton", dbc, dailyBonusDebug.debugdb.addDay);
		debugButton("ResetDayButton", dbc, dailyBonusDebug.debugdb.resetDay);
		debugButton("AddCoinButton", dbc, dailyBonusDebug.debugdb.addCoin);
		debugButton("TutorialResetButton", dbc, dailyBonusDebug.debugdb.tutorRest);
	}
	
	static void debugButton(string name, DailyBonusController dbc, dailyBonusDebug.debugdb type)
	{
		dailyBonusDebug debug = tapTarget<dailyBonusDebug>(name, dbc.gameObject);
		debug.dbc = dbc;
		debug.gameController = gameController;
		debug.ddb = type;
	}
}
