/*
 * Each test starts a run, lays the cells it needs after the last one the road built, advances
 * frames until the runner reaches a chosen point on a cell, sends input through Game.Type and then
 * reads the runner's death cause or counts. RunTo and ChaserDoesUntil stop after a fixed number of
 * frames, so a runner that never reaches the cell ends the loop instead of hanging. Tests that
 * call StartRun twice get a fresh game and road on the second call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs from the start as a player would; the rules' tests lay the hazard they need right after the
/// road the run starts on.
/// </summary>
public class RunTests
{
	GameController game;
	PlayerController runner;

	void StartRun()
	{
		Game.Start();
		Game.Type("tap StartButton");
		game = Game.Find<GameController>();
		runner = game.playerController;
	}

	/// <summary>Lays the cells after the last one of the road, heading where each says.</summary>
	List<RoadCell> Lay(params object[] cells)
	{
		List<RoadCell> laid = new List<RoadCell>();
		// Arguments alternate type and direction, so an even count is needed; each new cell is
		// taken from lastCreatedCell as soon as it is made.
		for (int i = 0; i < cells.Length; i += 2)
		{
			game.road.createCell((RoadCell.cellType)cells[i], (RoadCell.cellDirection)cells[i + 1], false);
			laid.Add(game.road.lastCreatedCell);
		}
		return laid;
	}

	/// <summary>Runs on straights laid ahead for the seconds, so that the chaser falls back to rest.</summary>
	void Cruise(float seconds)
	{
		game.road.numCellsPassedToAddCellType = 1000;
		// Time advances by each frame's delta; before every frame straights are added in the last
		// cell's heading until seven unvisited cells lie ahead.
		for (float t = 0; t < seconds; t += Time.deltaTime)
		{
			while (game.road.roadCells.FindAll(c => c.inUse && !c.visited).Count < 7) Lay(RoadCell.cellType.I_Tile, game.road.lastCreatedCell.direction);
			Engine.Frame();
		}
	}

	/// <summary>Runs frames until the runner is on the cell at the progress, or dies.</summary>
	void RunTo(RoadCell cell, float progress)
	{
		// Up to 900 frames; returns early once the runner is on the cell at or past the progress,
		// and stops on death either way.
		for (int i = 0; i < 900 && runner.currentAction != PlayerController.playerAction.dead; i++)
		{
			if (runner.currentCell == cell && runner.cellProgress >= progress) return;
			Engine.Frame();
		}
	}

	[Fact]
	public void WholeRunEndsOnGameOverWithTheRunsFiguresSaved()
	{
		StartRun();
		Assert.Equal(GameController.gameState.playing, game.currentGameState);
		// Left alone, the run ends within 60 seconds and reaches the mission report.
		Game.Type("wait 60");
		Assert.Equal(GameController.gameState.missionReport, game.currentGameState);

		string screen = Game.Type("tap MissionReportOK\nwait 1\nscreen");
		// Under the invariant culture the score prints with comma group separators, matching the
		// game's label.
		Assert.Contains("label GameOverScore: " + game.currentScore.ToString("#,##0"), screen);
		Assert.Contains("label GameOverDistance: " + (int)runner.distanceTravelled + "m", screen);
		Assert.Contains("tap: RestartButton, BackButton", screen);
		Assert.True(game.currentScore > 0);
		Assert.Equal(game.currentScore, PlayerData.highestScore);
		Assert.Equal((int)runner.distanceTravelled, PlayerData.longestRun);
		Assert.Equal(1, PlayerData.totalGames);
		Assert.Equal(game.currentCoins, PlayerData.availableCoins);
		// Exactly one death cause is counted; a catch by the chaser has no PlayerData counter, so
		// it is added from the runner's own cause.
		Assert.Equal(1, PlayerData.numKillsBySlideFail + PlayerData.numKillsByGap + PlayerData.numOfKillsByCrash
			+ (runner.deathCause == PlayerController.playerCollisionResult.caughtByMonster ? 1 : 0));

		Game.Type("tap RestartButton\nwait 1");
		Assert.Equal(GameController.gameState.playing, game.currentGameState);
		// A restart resets the distance, so a second run starts near zero.
		Assert.True(runner.distanceTravelled < 30);

		// Unloaded, as on a reload, the scene's objects leave no handler on the static events.
		Engine.Unload();
		foreach (FieldInfo f in Game.StaticEvents())
			if (f.GetValue(null) is Delegate d)
				Assert.All(d.GetInvocationList(), h => Assert.False(h.Target is UnityEngine.Object o && !o, f.DeclaringType + "." + f.Name));
		PlayerData.settingsSoundVolume = 0.5f;
	}

	[Fact]
	public void JumpClearsAGapThatKillsWithoutOne()
	{
		StartRun();
		RoadCell gap = Lay(RoadCell.cellType.I_Tile_Broken, RoadCell.cellDirection.north)[0];
		RunTo(gap, 0.9f);
		// At 0.9 of the broken cell without a jump, the runner dies by the gap.
		Assert.Equal(PlayerController.playerCollisionResult.noJumpGap, runner.deathCause);

		StartRun();
		gap = Lay(RoadCell.cellType.I_Tile_Broken, RoadCell.cellDirection.north)[0];
		RunTo(gap, 0.1f);
		// The jump is started at 0.1 so it still lasts at 0.9; one more second shows the landing
		// did not kill.
		Game.Type("swipe up");
		RunTo(gap, 0.9f);
		Assert.Equal(PlayerController.playerAction.jumping, runner.currentAction);
		Game.Type("wait 1");
		Assert.Equal(PlayerController.playerCollisionResult.none, runner.deathCause);
	}

	[Fact]
	public void SlideClearsADuckObstacleThatKillsWithoutOne()
	{
		StartRun();
		RoadCell duck = Lay(RoadCell.cellType.I_Tile_Duck, RoadCell.cellDirection.north)[0];
		RunTo(duck, 0.9f);
		Assert.Equal(PlayerController.playerCollisionResult.noDuck, runner.deathCause);

		StartRun();
		duck = Lay(RoadCell.cellType.I_Tile_Duck, RoadCell.cellDirection.north)[0];
		RunTo(duck, 0.2f);
		// Sliding from 0.2 of the duck cell carries the runner under it alive.
		Game.Type("key down");
		RunTo(duck, 0.9f);
		Assert.Equal(PlayerController.playerCollisionResult.none, runner.deathCause);
	}

	/// <summary>Runs frames until the runner is on the cell, telling whether the chaser took the action meanwhile.</summary>
	bool ChaserDoesUntil(ChaserController.chaserAction action, RoadCell cell)
	{
		bool done = false;
		// Up to 300 frames; done stays true once the chaser is seen in the action in any single
		// frame.
		for (int i = 0; i < 300 && runner.currentCell != cell; i++)
		{
			Engine.Frame();
			done |= game.chaser.currentAction == action;
		}
		return done;
	}

	[Fact]
	public void ChaserJumpsTheGapAndSlidesUnderTheObstacleThatTheRunnerClears()
	{
		StartRun();
		List<RoadCell> cells = Lay(RoadCell.cellType.I_Tile_Broken, RoadCell.cellDirection.north, RoadCell.cellType.I_Tile, RoadCell.cellDirection.north,
			RoadCell.cellType.I_Tile_Duck, RoadCell.cellDirection.north, RoadCell.cellType.I_Tile, RoadCell.cellDirection.north);
		RunTo(cells[0], 0.1f);
		Game.Type("swipe up");
		// The chaser must jump the gap in the time the runner takes to reach the next straight.
		Assert.True(ChaserDoesUntil(ChaserController.chaserAction.jumping, cells[1]));
		RunTo(cells[2], 0.2f);
		Game.Type("key down");
		Assert.True(ChaserDoesUntil(ChaserController.chaserAction.sliding, cells[3]));
		Assert.Equal(PlayerController.playerCollisionResult.none, runner.deathCause);
	}

	[Fact]
	public void CornerKillsWithoutATurnAndThePadTurnsInButtonMode()
	{
		StartRun();
		RoadCell corner = Lay(RoadCell.cellType.L_Tile, RoadCell.cellDirection.north_east, RoadCell.cellType.I_Tile, RoadCell.cellDirection.east)[0];
		RunTo(corner, 0.9f);
		// Reaching 0.9 of the corner without a turn kills.
		Assert.Equal(PlayerController.playerCollisionResult.noTurn, runner.deathCause);

		// This bundle name puts the game in button mode, where the pad shows; it is cleared in
		// finally so later tests run without it.
		Environment.SetEnvironmentVariable("GAME_BUNDLE", "com.runner.button");
		try
		{
			StartRun();
			List<RoadCell> cells = Lay(RoadCell.cellType.L_Tile, RoadCell.cellDirection.north_west, RoadCell.cellType.I_Tile, RoadCell.cellDirection.west);
			RunTo(cells[0], 0.2f);
			Assert.Contains("press: PadUp, PadDown, PadLeft, PadRight", Game.Type("screen"));
			Game.Type("swipe left\npress PadLeft");
			RunTo(cells[1], 0.5f);
			Assert.Equal(PlayerController.playerCollisionResult.none, runner.deathCause);
			Assert.Equal(RoadCell.cellDirection.west, runner.currentDirection);
			// The turn must head west and carry the runner more than five units west of the
			// corner.
			Assert.True(runner.transform.position.x < cells[0].position.x - 5f);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_BUNDLE", null);
		}
	}

	[Fact]
	public void TwoQuickStumblesLetTheChaserCatchTheRunner()
	{
		StartRun();
		// The long cruise earns the Poor Run mission and lets the chaser fall back before the
		// stumbles.
		Cruise(33.5f);
		Assert.Contains("label MissionUnlockedLabel: Mission accomplished: Poor Run", Game.Type("screen"));
		int stumbles = 0;
		// Counts stumbles through the static event; Game.Start empties it for the next test.
		PlayerController.PlayerEvent += (type, player) => { if (type == PlayerController.playerEventType.playerStumbled) stumbles++; };
		List<RoadCell> cells = Lay(RoadCell.cellType.I_Tile_Half_L, RoadCell.cellDirection.north, RoadCell.cellType.I_Tile, RoadCell.cellDirection.north,
			RoadCell.cellType.I_Tile_Half_R, RoadCell.cellDirection.north);
		// The first half tile causes one stumble, which alone does not kill.
		RunTo(cells[1], 0.1f);
		Assert.Equal(1, stumbles);
		Assert.Equal(PlayerController.playerCollisionResult.none, runner.deathCause);
		RunTo(cells[2], 0.9f);
		Assert.Equal(2, game.numStumbles);
		// The second stumble soon after the first lets the chaser catch the runner.
		Assert.Equal(PlayerController.playerCollisionResult.caughtByMonster, runner.deathCause);
		Assert.Contains("label MissionReportLabel: Amateur Jogger", Game.Type("wait 2\ntap NoThanksButton\nwait 1\nscreen"));
	}

	[Fact]
	public void LowerSensitivityLeansTheRunnerLessForTheSameTiltInTheNextRun()
	{
		StartRun();
		Game.Type("tilt 1\nwait 0.5");
		// A full tilt leans the runner by the whole lean distance, checked to three decimals.
		Assert.Equal(runner.leanDistance, runner.transform.position.x, 3);
		Game.Type("tap PauseButton\nwait 0.5\ntap OptionsButton\nwait 0.5\nslide SensitivitySlider 0.5\ntap OptionsBack\nwait 0.5\ntap MainMenuButton\nwait 0.5\ntap StartButton\nwait 0.5");
		Assert.Equal(0.5f, PlayerData.settingsSensitivity);
		// The next run uses the saved sensitivity of 0.5, so the same tilt leans half as far.
		Assert.Equal(runner.leanDistance * 0.5f, runner.transform.position.x, 3);
	}

	[Fact]
	public void LeaningAwayFromAHalfTileAvoidsItAndCoinsOnTheRunnersCellAreCollected()
	{
		StartRun();
		List<RoadCell> cells = Lay(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north, RoadCell.cellType.I_Tile_Half_L, RoadCell.cellDirection.north);
		while (cells[0].coinObject == null) game.coins.attachCoinsToCell(cells[0]);
		// Placed on the cell's mesh so the runner passes through the coins.
		cells[0].coinObject.transform.position = cells[0].mesh.transform.position;
		RunTo(cells[0], 0.95f);
		Game.Type("tilt 0.6");
		RunTo(cells[1], 0.9f);
		// Leaning 0.6 away from the half tile avoids it without a stumble and collects the five
		// coins.
		Assert.Equal(5, game.currentCoins);
		Assert.Equal(0, game.numStumbles);
		Assert.Equal(PlayerController.playerCollisionResult.none, runner.deathCause);

		Game.Type("tilt -0.6");
		Lay(RoadCell.cellType.I_Tile_Half_L, RoadCell.cellDirection.north);
		RunTo(game.road.lastCreatedCell, 0.9f);
		// Leaning the other way keeps the runner on the missing half, so it dies for not leaning.
		Assert.Equal(PlayerController.playerCollisionResult.noLean, runner.deathCause);
	}
}
