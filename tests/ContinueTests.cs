/*
 * Drives the game through Game.Type commands (tap, wait, tilt, screen) and checks both the
 * controllers' state and the screen text the host prints back. Each test begins with StartRun,
 * which resets prefs, lets the test set PlayerData first, starts the game and stores gc and runner
 * for the helpers. WaitUntil advances the game a tenth of a second at a time, so every timing
 * asserted is good to about that step; DieAndWaitForQuestion and AnswerButton build on it to reach
 * and answer the continue question. Walk steps along the road without typing waits, to follow the
 * tutorial cells.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// During and after the run, from the start: power-ups, continuing after a death, the theme
/// change with its map, the road tutorial's hints.
/// </summary>
public class ContinueTests
{
	/// <summary>
	/// Set by StartRun, and set again after a test restarts the game; the helpers read them, so
	/// StartRun must come first.
	/// </summary>
	GameController gc;
	PlayerController runner;

	/// <summary>Starts a run from the title, after the commands typed there.</summary>
	void StartRun(Action before = null, string onTitle = "")
	{
		// FreshPrefs comes before the before action, so the values that action sets are already in
		// place when Game.Start runs.
		Game.FreshPrefs();
		if (before != null) before();
		Game.Start();
		gc = SceneBuilder.gameController;
		runner = gc.playerController;
		// A non-empty onTitle must end with a newline, as it is joined straight onto the tap
		// command: "tap StoreBack\nwait 0.5\n" followed by "tap StartButton\nwait 0.5".
		Game.Type(onTitle + "tap StartButton\nwait 0.5");
	}

	/// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
	void WaitUntil(Func<bool> condition, float seconds)
	{
		// Polls after each 0.1 s of game time, so seconds = 2 allows at most 20 waits; the assert
		// checks once more, so a condition that turns true on the last step still passes.
		for (float t = 0; t < seconds && !condition(); t += 0.1f) Game.Type("wait 0.1");
		Assert.True(condition(), "waited " + seconds + " s");
	}

	void DieAndWaitForQuestion()
	{
		// The question is not shown at once, so the state is polled for up to 2 s.
		runner.killPlayer(PlayerController.playerCollisionResult.hitBomb);
		WaitUntil(() => gc.currentGameState == GameController.gameState.askForContinue, 2f);
	}

	string AnswerButton(bool right)
	{
		MultipleChoiceController.MultipleChoiceQA qa = gc.questionContinueController.currentQA;
		// Picks the first choice whose correctness matches right; the answer buttons are clones
		// with one name, and the host takes "#n" for the nth from the second on, so index 0 gives
		// "tap QuestionBtn(Clone)" and index 2 gives "tap QuestionBtn(Clone)#3".
		int i = qa.choices.FindIndex(c => MultipleChoiceController.GetInstance().isAnswerCorrect(qa.ID, c.ID) == right);
		return "tap QuestionBtn(Clone)" + (i == 0 ? "" : "#" + (i + 1));
	}

	[Fact]
	public void BoostBoughtInTheStoreIsPlacedAndSpeedsTheRunnerWithWingsForItsTimeThenEnds()
	{
		StartRun(() => PlayerData.availableCoins = 1000, "tap StoreButton\nwait 0.5\ntap BoostUpgrade\ntap BoostUpgrade\ntap StoreBack\nwait 0.5\n");
		// Two purchases from 1000 coins leave 250, so together they cost 750 and raise the boost
		// to level 2.
		Assert.Equal(2, PlayerData.powerupBoost);
		Assert.Equal(250, PlayerData.availableCoins);
		gc.globalSettings.powerupAppearChance = 1f;
		// Leaning aside passes the bombs in the middle of the road, close enough to the power-ups.
		Game.Type("tilt 0.6");
		WaitUntil(() => runner.isBoosting, 20f);
		// Set back to 0 right after the pickup, so no further power-up is placed while the count
		// is checked.
		gc.globalSettings.powerupAppearChance = 0f;
		Assert.Equal(1, gc.numPowerupsCollected);
		Assert.True(runner.go_wings.active);
		float distance = runner.distanceTravelled;
		Game.Type("wait 1");
		// In the boosted second the runner must cover more than playerSpeedMax times
		// roadDistancePerCell.
		Assert.True(runner.distanceTravelled - distance > gc.globalSettings.playerSpeedMax * gc.globalSettings.roadDistancePerCell);

		// 5 s and 2 s for each of the 2 levels.
		Game.Type("wait 7.5");
		// About 8.5 s have passed since the pickup (1 + 7.5), under the 9 s of 5 + 2 × 2; one more
		// second takes it to 9.5 s, past the end.
		Assert.True(runner.isBoosting);
		Game.Type("wait 1");
		Assert.False(runner.isBoosting);
		Assert.False(runner.go_wings.active);
	}

	[Fact]
	public void PowerupPlacedAgainBeforeItsLastCellIsReleasedStaysOnTheRoad()
	{
		StartRun(() => PlayerData.powerupBoost = 1);
		gc.globalSettings.powerupAppearChance = 1f;
		Game.Type("tilt 0.6");
		WaitUntil(() => runner.isBoosting, 20f);
		// The cell the boost was taken on; new cells are then laid, at most 100, until the boost
		// power-up is placed again.
		RoadCell takenOn = runner.currentCell;
		for (int i = 0; i < 100 && !gc.powerups.isActive(PowerupsController.PowerupType.Boost); i++) gc.road.createRandomCell();
		Assert.True(gc.powerups.isActive(PowerupsController.PowerupType.Boost));
		// Once that old cell is out of use, the boost placed anew must still be active.
		WaitUntil(() => !takenOn.inUse, 5f);
		Assert.True(gc.powerups.isActive(PowerupsController.PowerupType.Boost));
	}

	[Fact]
	public void RightAnswerContinuesWhereTheRunnerFellInvisibleForAWhile()
	{
		StartRun();
		Game.Type("wait 2");
		DieAndWaitForQuestion();
		Game.Type("wait 0.1");
		RoadCell fell = runner.currentCell;
		string screen = Game.Type("screen");
		Assert.Contains("label QuestionLabel: " + gc.questionContinueController.currentQA.question, screen);
		// The countdown starts at 10, and no ContinueButton shows without a resurrect item.
		Assert.Contains("label CountDownLabel: 10", screen);
		Assert.DoesNotContain("ContinueButton", screen);

		Game.Type(AnswerButton(true) + "\nwait 1");
		Assert.Equal(GameController.gameState.playing, gc.currentGameState);
		Assert.Equal(PlayerController.playerAction.running, runner.currentAction);
		Assert.True(runner.isInvisible);
		// The runner is either still on the cell it fell on or has passed it, which that cell's
		// visited flag records.
		Assert.True(runner.currentCell == fell || fell.visited);
		Assert.DoesNotContain("QuestionBtn", Game.Type("screen"));
		// Three more seconds, four after the answer, end the invisibility while play goes on.
		Game.Type("wait 3");
		Assert.False(runner.isInvisible);
		Assert.Equal(GameController.gameState.playing, gc.currentGameState);
	}

	[Fact]
	public void WrongAnswerOrTheCountdownsEndReachesTheMissionReport()
	{
		StartRun();
		DieAndWaitForQuestion();
		Game.Type(AnswerButton(false) + "\nwait 1");
		Assert.Equal(GameController.gameState.missionReport, gc.currentGameState);

		Game.Type("tap MissionReportOK\nwait 1\ntap RestartButton\nwait 1");
		DieAndWaitForQuestion();
		// The second death shows three answer buttons, counted as the children of the answer grid.
		Assert.Equal(3, gc.questionContinueController.uiGrid_Ans.transform.Cast<Transform>().Count());
		// From 10, nine seconds bring the label to 1 and one more runs the countdown out, leading
		// to the mission report.
		Game.Type("wait 9");
		Assert.Contains("label CountDownLabel: 1", Game.Type("screen"));
		Game.Type("wait 1");
		Assert.Equal(GameController.gameState.missionReport, gc.currentGameState);
	}

	[Fact]
	public void ResurrectContinuesAndIsSpentThenTheRunnerMayDecline()
	{
		// One resurrect item gives a ContinueButton on the first death.
		StartRun(() => PlayerData.utilsResurrect = 1);
		Game.Type("tilt 0.6");
		DieAndWaitForQuestion();
		// Waiting 11 s, past the 10 s countdown, shows the run stays in play after the continue.
		Game.Type("tap ContinueButton\nwait 11");
		Assert.Equal(GameController.gameState.playing, gc.currentGameState);
		Assert.Equal(0, PlayerData.utilsResurrect);
		Assert.Equal(1, gc.numResurrectUsed);

		DieAndWaitForQuestion();
		// With the item spent the button is gone, so the runner declines instead.
		Assert.DoesNotContain("ContinueButton", Game.Type("screen"));
		Game.Type("tap NoThanksButton\nwait 1");
		Assert.Equal(GameController.gameState.missionReport, gc.currentGameState);
	}

	[Fact]
	public void LongRunPassesThroughATunnelIntoTheNextThemeAndShowsTheMap()
	{
		StartRun();
		// A 15-cell theme brings the tunnel soon; it is raised to 1000 once the tunnel is reached,
		// putting the next switch far off.
		gc.globalSettings.numCellsToSwitchTheme = 15;
		RoadController road = gc.road;
		RoadTheme completed = null;
		// Records the theme handed to the static event when the change completes, compared with
		// roadThemes[1] below.
		RoadController.OnThemeChangeCompleted += t => completed = t;
		Game.Type("tilt 0.6");
		WaitUntil(() => runner.currentCell.type == RoadCell.cellType.I_Tile_Tunnel, 20f);
		gc.globalSettings.numCellsToSwitchTheme = 1000;
		WaitUntil(() => runner.currentCell.isTunnelInterior, 10f);
		Assert.Equal(CameraController.cameraMode.tunnel, gc.cameraController.camMode);
		WaitUntil(() => gc.isShowingMap, 10f);
		Assert.Same(road.roadThemes[1], completed);
		Assert.Equal(1, road.roadThemesIndex);
		Assert.Contains("label MapLabel: Desert", Game.Type("screen"));
		// Updated again, the map restarts its dots' sweep, one dot a tenth of a second.
		gc.changeThemeViewController.updateMap(1);
		Game.Type("wait 0.13");
		Assert.Equal(2, gc.changeThemeViewController.themeDoterLine[1].doterLine.Count(d => d.active));
		WaitUntil(() => !gc.go_map.active, 10f);
		Assert.False(gc.isShowingMap);

		// The exit is of the new theme, and ten straights of it follow.
		WaitUntil(() => runner.currentCell.roadThemesIndex == 1 && runner.currentCell.type == RoadCell.cellType.I_Tile_Tunnel, 20f);
		RoadCell last = runner.currentCell;
		var after = new System.Collections.Generic.List<string>();
		// Records each new cell the runner enters as "type themeIndex" until ten are collected,
		// and all must read "I_Tile 1".
		WaitUntil(() =>
		{
			if (runner.currentCell != last) after.Add((last = runner.currentCell).type + " " + last.roadThemesIndex);
			return after.Count == 10;
		}, 20f);
		Assert.All(after, c => Assert.Equal("I_Tile 1", c));
		Assert.Equal(RoadController.themeChangeStates.NONE, road.themeChangeState);
		Assert.Equal(CameraController.cameraMode.game, gc.cameraController.camMode);
		Assert.Equal(GameController.gameState.playing, gc.currentGameState);
	}

	[Fact]
	public void RestartRightAfterATunnelsExitLaysTheOpeningOfTheFirstThemeWithNoTileOfTheOther()
	{
		StartRun();
		gc.globalSettings.numCellsToSwitchTheme = 15;
		Game.Type("tilt 0.6");
		// Waits until the change to theme 1 has fully finished, so the death falls just after the
		// tunnel's exit.
		WaitUntil(() => gc.road.roadThemesIndex == 1 && gc.road.themeChangeState == RoadController.themeChangeStates.NONE, 40f);
		runner.killPlayer(PlayerController.playerCollisionResult.hitBomb);
		// Declines the continue, passes the report and restarts; the 1.5 s wait lets the question
		// appear first.
		Game.Type("wait 1.5\ntap NoThanksButton\nwait 1\ntap MissionReportOK\nwait 1\ntap RestartButton\nwait 1");

		Assert.Empty(Engine.errors);
		Assert.Equal(GameController.gameState.playing, gc.currentGameState);
		Assert.Equal(RoadCell.cellType.Opening_Tile, gc.road.roadCells[0].type);
		// Desert is the name the map gives theme 1, so no transform of that theme may be left in
		// the scene.
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType(typeof(Transform)), t => t.name.StartsWith("Desert"));
	}

	[Fact]
	public void RunLeftWhileTheMapShowsStartsTheNextWithNoTunnel()
	{
		StartRun();
		gc.globalSettings.numCellsToSwitchTheme = 15;
		Game.Type("tilt 0.6");
		WaitUntil(() => gc.isShowingMap, 30f);
		gc.globalSettings.numCellsToSwitchTheme = 1000;
		// Leaves to the menu and starts a new run while the map shows; after 2.5 s no cell in use
		// may be a tunnel.
		Game.Type("tap PauseButton\ntap MainMenuButton\nwait 0.5\ntap StartButton\nwait 2.5");
		Assert.DoesNotContain(gc.road.roadCells, c => c.inUse && c.type == RoadCell.cellType.I_Tile_Tunnel);
	}

	[Fact]
	public void MapShownWhenPausedGoesOnceThePlayGoesOn()
	{
		StartRun();
		gc.globalSettings.numCellsToSwitchTheme = 15;
		Game.Type("tilt 0.6");
		WaitUntil(() => gc.isShowingMap, 30f);
		// While paused, three seconds do not close the map; resuming closes it at once, with no
		// wait typed.
		Game.Type("tap PauseButton\nwait 3");
		Assert.True(gc.go_map.active);
		Game.Type("tap ResumeButton");
		Assert.False(gc.go_map.active);
		Assert.False(gc.isShowingMap);
	}

	/// <summary>Walks the road cell by cell as the runner does, taking the first side of each T-junction.</summary>
	void Walk(int cells, Action<RoadCell> onCell)
	{
		// Starts at the runner's current cell and advances with Game.Step, typing no wait, handing
		// each cell to onCell in turn.
		RoadCell cell = runner.currentCell;
		for (int i = 0; i < cells; i++) onCell(cell = Game.Step(gc.road, cell));
	}

	[Fact]
	public void TutorialHintsShowOnceEachAndNotInTheNextRun()
	{
		StartRun();
		WaitUntil(() => runner.currentCell.cellMessage != null, 10f);
		Assert.Contains("label CellMessageLabel: " + runner.currentCell.cellMessage, Game.Type("screen"));
		UILabel hint = gc.uiLabel_tutorial;
		var hints = new System.Collections.Generic.List<string>();
		Walk(250, cell =>
		{
			// Each shown hint is recorded once and then hidden, so the next hint that enables the
			// label counts separately.
			if (hint.enabled) hints.Add(hint.text);
			hint.enabled = false;
		});
		Assert.Equal(3, hints.Count);
		Assert.Equal("SWIPE UP TO JUMP", hints[0]);
		Assert.Equal("SWIPE DOWN TO SLIDE", hints[1]);
		Assert.Matches("SWIPE (LEFT|RIGHT) TO TURN", hints[2]);

		runner.killPlayer(PlayerController.playerCollisionResult.hitBomb);
		Game.Type("wait 1.5\ntap NoThanksButton\nwait 1");
		// Starts the game again keeping the first run's prefs, so gc and runner must be taken from
		// the new scene.
		Game.Start(keepPrefs: true);
		gc = SceneBuilder.gameController;
		runner = gc.playerController;
		Game.Type("tap StartButton\nwait 0.5");
		Walk(250, cell =>
		{
			Assert.False(gc.uiLabel_tutorial.enabled);
			Assert.Null(cell.cellMessage);
		});
	}

	[Fact]
	public void CoinsFillTheStarMeterADeathEmptiesItAndTheBestMultiplierIsSaved()
	{
		StartRun();
		// Three coins a segment fill the meter fast; level 2 reads x3 on the screen, that is the
		// level plus one.
		gc.coinsPerStarSegment = 3;
		// Bombs let an invisible runner pass, down the middle where the coins are.
		runner.isInvisible = true;
		WaitUntil(() => gc.starSegmentLevel == 2, 20f);
		Assert.Contains("label StarMeterLabel: x3", Game.Type("screen"));
		runner.killPlayer(PlayerController.playerCollisionResult.hitBomb);
		// The death empties the meter at once, before any wait is typed.
		Assert.Equal(0, gc.starSegmentLevel);
		Game.Type("wait 1.5\ntap NoThanksButton\nwait 1");
		// The best multiplier of the run, 3, is kept after the death and decline.
		Assert.Equal(3, PlayerData.highestMultiplier);
	}
}
