/*
 * Builds the core of the scene and keeps the roots the later steps need: _ui for every dialog,
 * _title, _hud, _pause and _gameOver for the buttons and labels added to them, and _dialogEvents
 * as the receiver of every dialog tween. buildRun reads gameController.road.roadThemes, so
 * buildRoad has to run before it, while buildMenus, buildContinue and buildBanner read the fields
 * it sets. Most objects made here are stored on gameController, and the dialogs, HUD and pad are
 * added to _hidden.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The run: the bundle settings, the runner and its chaser, the cameras, input, missions and the
/// dialogs from the title screen to game over.
/// </summary>
public static partial class SceneBuilder
{
	/// <summary>
	/// Roots shared with the other steps; they stay null until buildRun sets them.
	/// </summary>
	static GameObject _ui;
	static GameObject _title;
	static GameObject _hud;
	static GameObject _pause;
	static GameObject _gameOver;
	static DialogEventController _dialogEvents;
	
	static void buildRun()
	{
		// The bundle settings come first and hold only data.
		buildBundles();
		
		GameObject runner = obj("Runner", null);
		// The runner is built with runner set to true, so its PlayerController gets
		// gameController.
		gameController.playerController = character(runner, true);
		
		GameObject chaserObject = obj("Chaser", null);
		// The chaser sits at (0, 0.8, -3), with a roar clip and four animation sets taken from its
		// own Animation.
		chaserObject.transform.position = new Vector3(0f, 0.8f, -3f);
		chaserObject.AddComponent<Renderer>().sharedMaterial = _blank;
		chaserObject.AddComponent<AudioSource>().clip = clip("roar");
		Animation chaserAnimation = chaserObject.AddComponent<Animation>();
		ChaserController chaser = chaserObject.AddComponent<ChaserController>();
		chaser.gameController = gameController;
		chaser.clipsRun = anims(chaserAnimation, "chaser_run");
		chaser.clipsJump = anims(chaserAnimation, "chaser_jump");
		chaser.clipsDuck = anims(chaserAnimation, "chaser_duck");
		chaser.clipsEatPlayer = anims(chaserAnimation, "chaser_eat");
		gameController.chaser = chaser;
		
		GameObject cameraObject = obj("MainCamera", null);
		cameraObject.AddComponent<Camera>();
		CameraController cam = cameraObject.AddComponent<CameraController>();
		// Follow offsets for each camera state as X, Y, Z: the run state is at Y 2.5, Z 5, nearer
		// than the start state's 3 and 6, and the tunnel state nearer still at 1.5 and 4.
		cam.followDistanceX_START = 0f; cam.followDistanceY_START = 3f; cam.followDistanceZ_START = 6f;
		cam.followDistanceX_RUN = 0f; cam.followDistanceY_RUN = 2.5f; cam.followDistanceZ_RUN = 5f;
		cam.followDistanceX_TUNNEL = 0f; cam.followDistanceY_TUNNEL = 1.5f; cam.followDistanceZ_TUNNEL = 4f;
		cam.followDistanceX_CHAR_STORE = 0f; cam.followDistanceY_CHAR_STORE = 1f; cam.followDistanceZ_CHAR_STORE = 4f;
		cam.followDistanceX_CHAR_STORE_UPGRADE = 1f; cam.followDistanceY_CHAR_STORE_UPGRADE = 1f; cam.followDistanceZ_CHAR_STORE_UPGRADE = 2.5f;
		cam.lookAhead = 5f;
		// One particle object per theme, parented to the camera and added to _hidden.
		foreach(RoadTheme theme in gameController.road.roadThemes) {
			theme.particlesOnCam = obj(theme.themeName + "Particles", cameraObject);
			theme.particlesOnCam.AddComponent<ParticleSystem>();
			_hidden.Add(theme.particlesOnCam);
		}
		gameController.cameraController = cam;
		// The title target sits at run height above the origin and is the camera's first target;
		// buildMenus later puts an orbit on it.
		GameObject titleTarget = obj("TitleCameraTarget", null);
		titleTarget.transform.position = new Vector3(0f, PlayerController.runHeight, 0f);
		gameController.titleCameraTarget = titleTarget.transform;
		cam.targetTransform = titleTarget.transform;
		
		// _ui must be set before the first dialog() call below, since dialog() parents every
		// dialog under it.
		_ui = obj("UI", null);
		GameObject uiCamera = obj("UICamera", _ui);
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();
		
		GameObject inputObject = obj("Input", null);
		InputController input = inputObject.AddComponent<InputController>();
		GameObject pad = obj("GamePad", _ui);
		input.go_gamePad = pad;
		// Four pad buttons, one per direction, each reporting its InputBtnType to the same
		// InputController.
		inputButton("PadUp", pad, input, InputBtnType.Up);
		inputButton("PadDown", pad, input, InputBtnType.Down);
		inputButton("PadLeft", pad, input, InputBtnType.Left);
		inputButton("PadRight", pad, input, InputBtnType.Right);
		_hidden.Add(pad);
		gameController.inputController = input;
		
		GameObject missionsObject = obj("Missions", null);
		missionsObject.AddComponent<AudioSource>().clip = clip("mission");
		MissionsController missions = missionsObject.AddComponent<MissionsController>();
		missions.gameController = gameController;
		gameController.missionsController = missions;
		
		// Must come before the first dialog(), which uses _dialogEvents.gameObject as the tween
		// receiver.
		_dialogEvents = obj("DialogEvents", null).AddComponent<DialogEventController>();
		_dialogEvents.gameController = gameController;
		
		GameObject title = dialog("TitleScreen", "titleScreenTweeningFinish", out gameController.uibt_titleScreen);
		gameController.go_titleScreen = title;
		_title = title;
		label("TitleLabel", title, "RUNNER");
		label("StartLabel", button("StartButton", title, GuiEvents.GuiEventType.TapToStart), "Tap to start");
		
		GameObject hud = obj("HUD", _ui);
		gameController.go_HUD = hud;
		_hud = hud;
		gameController.uiLabel_score = label("ScoreLabel", hud, "0");
		gameController.uiLabel_coins = label("CoinsLabel", hud, "0");
		gameController.uiLabel_distance = label("DistanceLabel", hud, "0m");
		// The mission notice shows over the menus too, where buying accomplishes missions.
		gameController.uiLabel_missionUnlocked = label("MissionUnlockedLabel", _ui, string.Empty);
		button("PauseButton", hud, GuiEvents.GuiEventType.Pause);
		_hidden.Add(hud);
		
		GameObject pause = dialog("PauseMenu", "pauseTweeningFinish", out gameController.uibt_pause);
		gameController.go_pause = pause;
		_pause = pause;
		label("PauseLabel", pause, "Paused");
		button("ResumeButton", pause, GuiEvents.GuiEventType.Resume);
		button("MainMenuButton", pause, GuiEvents.GuiEventType.MainMenu);
		_hidden.Add(pause);
		
		GameObject report = dialog("MissionReport", "missionsReportTweeningFinish", out gameController.uibt_missionReport);
		gameController.go_missionReport = report;
		label("MissionReportTitle", report, "Missions accomplished");
		gameController.uiLabel_missionReport = label("MissionReportLabel", report, string.Empty);
		button("MissionReportOK", report, GuiEvents.GuiEventType.GameOver);
		_hidden.Add(report);
		
		GameObject gameOver = dialog("GameOver", "gameOverTweeningFinish", out gameController.uibt_gameOver);
		gameController.go_gameOver = gameOver;
		_gameOver = gameOver;
		label("GameOverTitle", gameOver, "Game over");
		gameController.uiLabel_gameOverScore = label("GameOverScore", gameOver, "0");
		gameController.uiLabel_gameOverDistance = label("GameOverDistance", gameOver, "0m");
		gameController.uiLabel_gameOverCoins = label("GameOverCoins", gameOver, "0");
		button("RestartButton", gameOver, GuiEvents.GuiEventType.Restart);
		button("BackButton", gameOver, GuiEvents.GuiEventType.BackMenuFromGameOver);
		_hidden.Add(gameOver);
	}
	
	/// <summary>
	/// The bundle settings: one bundle for each control type, with the same prices and keys.
	/// </summary>
	static void buildBundles()
	{
		GameCharSceneSetting setting = obj("GameCharSceneSetting", null).AddComponent<GameCharSceneSetting>();
		setting.GameCharSceneInfoList = new List<GameCharSceneInfo>();
		setting.GameCharSceneInfoList.Add(bundle("com.runner.swipe", GameControlType.Swipe));
		setting.GameCharSceneInfoList.Add(bundle("com.runner.button", GameControlType.Button));
	}
	
	static GameCharSceneInfo bundle(string bundleID, GameControlType controlType)
	{
		GameCharSceneInfo info = new GameCharSceneInfo();
		info.bundleID = bundleID;
		info.gameControlType = controlType;
		// Every bundle starts with the hamster owned.
		info.ownedChar = PlayerController.playerCharacters.hamster;
		info.charPricing = new List<CharPricing>();
		// Character i is priced at prices[i] by enum order, so character 2 costs 10000 and
		// character 0 is free; the six prices cover enum values 0 to 5.
		int[] prices = { 0, 5000, 10000, 15000, 20000, 25000 };
		for(int i = 0; i < prices.Length; i++) {
			CharPricing pricing = new CharPricing();
			pricing.charType = (PlayerController.playerCharacters)i;
			pricing.price = prices[i];
			info.charPricing.Add(pricing);
		}
		info.missionAchievementList = new List<MissionAchievement>();
		// One achievement per MissionList value below NONE, in enum order; its key is
		// "achievement_" followed by the lowercased enum name.
		for(int i = 0; i < (int)MissionsController.MissionList.NONE; i++) {
			MissionAchievement achievement = new MissionAchievement();
			achievement.missionKey = (MissionsController.MissionList)i;
			achievement.missionGoogleKey = "achievement_" + achievement.missionKey.ToString().ToLowerInvariant();
			info.missionAchievementList.Add(achievement);
		}
		return info;
	}
	
	/// <summary>
	/// A character: its model with the root, gear pieces, animations and sounds.
	/// </summary>
	static PlayerController character(GameObject go, bool runner)
	{
		go.AddComponent<Renderer>().sharedMaterial = _blank;
		go.AddComponent<AudioSource>();
		Animation animation = go.AddComponent<Animation>();
		PlayerController pc = go.AddComponent<PlayerController>();
		// Only the runner gets the gameController reference.
		if(runner) pc.gameController = gameController;
		pc.rootTransform = obj("Root", go).transform;
		// The gear pieces sit at fixed offsets: helmet 1 up, boots 0.5 down, shield at z 0.3 and
		// wings at z -0.3.
		pc.go_helmet = art("Helmet", go, new Vector3(0f, 1f, 0f));
		pc.go_boots = art("Boots", go, new Vector3(0f, -0.5f, 0f));
		pc.go_shield = art("Shield", go, new Vector3(0f, 0.3f, 0.3f));
		pc.go_wings = art("Wings", go, new Vector3(0f, 0.5f, -0.3f));
		pc.clipsRun = anims(animation, "run");
		pc.clipsJump = anims(animation, "jump");
		pc.clipsSlide = anims(animation, "slide");
		pc.clipsStumble = anims(animation, "stumble");
		pc.clipsDeath = anims(animation, "death");
		// The activated set takes two clip names, activated and cheer.
		pc.clipsActivated = anims(animation, "activated", "cheer");
		pc.clipsIdle = anims(animation, "idle");
		return pc;
	}
	
	static void inputButton(string name, GameObject parent, InputController input, InputBtnType type)
	{
		InputBtn btn = tapTarget<InputBtn>(name, parent);
		btn.inputController = input;
		btn.inputBtnType = type;
	}
	
	/// <summary>
	/// A dialog under the UI root: its tween scales it in and, when played back, out; at either
	/// end DialogEventController gets the callback.
	/// </summary>
	static GameObject dialog(string name, string callback, out UIButtonTween tween)
	{
		GameObject go = obj(name, _ui);
		// Scales from 0.01 to full size in 0.3 s and names callback to the DialogEvents object as
		// the method to call.
		tween = scaleTween(go, new Vector3(0.01f, 0.01f, 0.01f), Vector3.one, 0.3f, _dialogEvents.gameObject, callback);
		return go;
	}
	
	/// <summary>
	/// A button that sends its GuiEvents type to the GameController when tapped.
	/// </summary>
	static GameObject button(string name, GameObject parent, GuiEvents.GuiEventType type)
	{
		GameObject go = obj(name, parent);
		// The BoxCollider lets the button take taps, and the AudioSource plays the click clip.
		go.AddComponent<BoxCollider>();
		go.AddComponent<AudioSource>();
		GuiEvents events = go.AddComponent<GuiEvents>();
		events.guiEventType = type;
		events.audioClip = clip("click");
		return go;
	}
	
	static UILabel label(string name, GameObject parent, string text)
	{
		// The label goes on a new child object named name under parent.
		UILabel l = obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}
}
