/*
 * Each test starts the game on a fresh prefs file and drives the interface only through Game.Type
 * commands, then checks the game state, which dialogs are active and what PlayerData holds. Values
 * a test writes to PlayerData between Game.FreshPrefs and StartGame carry into the game, because
 * FreshPrefs makes the next Start keep them. StartGame empties the static Muneris alert and offer
 * lists and the list of opened URLs, so every count a test checks covers only its own run. Walk
 * compares the state after closing against the state recorded before opening, so one helper serves
 * the title, pause and game over.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameController.gameState;

/// <summary>
/// The menus from the title, pause and game over: each dialog opens with its tween, drags once
/// shown and goes back where it came from; coin packs, Muneris credits and the daily bonus card.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Set again by every StartGame; xUnit makes a new instance for each test, so no test sees
	/// another's controller.
	/// </summary>
	GameController game;

	void StartGame()
	{
		Muneris.alerts.Clear();
		Muneris.queuedOffers.Clear();
		Application.openedURLs.Clear();
		Game.Start();
		game = Game.Find<GameController>();
		// Half a second lets the title's opening tweens finish, so the first tap lands on a
		// settled screen.
		Game.Type("wait 0.5");
	}

	/// <summary>Opens a dialog by its button, then closes it by its back button.</summary>
	void Walk(string button, State state, GameObject dialog, UIDraggableCamera drag, string back)
	{
		// Recorded before the tap, so the same check holds whether the dialog was opened from the
		// title, the pause dialog or the game over screen.
		State from = game.currentGameState;
		Game.Type("tap " + button + "\nwait 0.5");
		Assert.Equal(state, game.currentGameState);
		Assert.True(dialog.active);
		// The daily bonus and stats dialogs pass null here because they have no drag camera; for
		// the others the camera must be on only while the dialog shows.
		if(drag != null) Assert.True(drag.enabled);
		Game.Type("tap " + back + "\nwait 0.5");
		Assert.Equal(from, game.currentGameState);
		Assert.False(dialog.active);
		if(drag != null) Assert.False(drag.enabled);
	}

	[Fact]
	public void EachDialogOpensAndClosesBackWhereItCameFrom()
	{
		Game.FreshPrefs();
		// These values are saved after the fresh prefs file is made and survive into StartGame.
		// Under the invariant culture that Game.Start sets, 12345 prints as "12,345".
		PlayerData.highestScore = 12345;
		PlayerData.numKillsByGap = 4;
		// One mission set here is what the stats line "Missions achieved: 1" counts, and the only
		// row below that must show as done.
		PlayerData.setMission(MissionsController.MissionList.Coin100, true);
		StartGame();

		Walk("OptionsButton", State.options, game.go_options, game.uiDragCam_options, "OptionsBack");
		Walk("StoreButton", State.store, game.go_store, game.uiDragCam_store, "StoreBack");
		Walk("CoinsButton", State.IAP, game.go_IAP, game.uiDragCam_IAP, "IAPBack");
		Walk("DailyBonusButton", State.dailyBonus, game.go_dailyBonus, null, "DailyBonusBack");
		Game.Type("tap StatsButton\nwait 0.5");
		string stats = game.uiLabel_stats.text;
		Assert.Contains("Highest score: 12,345", stats);
		Assert.Contains("Falls into gaps: 4", stats);
		Assert.Contains("Missions achieved: 1", stats);
		Game.Type("tap StatsBack\nwait 0.5");

		Game.Type("tap MissionsButton\nwait 0.5");
		Mission[] rows = Object.FindObjectsOfType(typeof(Mission)).Cast<Mission>().ToArray();
		// The test expects one row per mission, taking NONE's numeric value as the number of
		// missions before it.
		Assert.Equal((int)MissionsController.MissionList.NONE, rows.Length);
		foreach(Mission row in rows) {
			Assert.Equal(MissionsController.getMissionName(row.missionType), row.missionName.text);
			Assert.Equal(MissionsController.getMissionInfo(row.missionType), row.missionInfo.text);
			bool done = row.missionType == MissionsController.MissionList.Coin100;
			Assert.Equal(done, row.spriteDone.gameObject.active);
			Assert.Equal(!done, row.spriteNotDone.gameObject.active);
		}
		// No mission type appears on two rows, so the count check above cannot pass with one
		// mission shown twice.
		Assert.Equal(rows.Length, rows.Select(r => r.missionType).Distinct().Count());
		Game.Type("tap MissionsBack\nwait 0.5");
		Assert.Equal(State.titleScreen, game.currentGameState);

		Game.Type("tap PrivacyButton");
		// The list was emptied in StartGame, so exactly one opened URL means one tap opened
		// exactly one page.
		Assert.Equal(new[] { "https://example.com/privacy" }, Application.openedURLs);

		// One second into the run, the pause button stops it and the pause dialog becomes the
		// state the next walks return to.
		Game.Type("tap StartButton\nwait 1\ntap PauseButton\nwait 0.5");
		Walk("OptionsButton", State.options, game.go_options, game.uiDragCam_options, "OptionsBack");
		Walk("MissionsButton", State.missions, game.go_missions, game.uiDragCam_missions, "MissionsBack");
		// Closing dialogs opened from pause brings the pause dialog back rather than the title.
		Assert.True(game.go_pause.active);

		// Ends the run directly instead of playing it out; OK on the report then leads to game
		// over, where the last walks start.
		game.toMissionReport();
		Game.Type("wait 0.5\ntap MissionReportOK\nwait 0.5");
		Walk("StatsButton", State.stats, game.go_stats, null, "StatsBack");
		Walk("CoinsButton", State.IAP, game.go_IAP, game.uiDragCam_IAP, "IAPBack");
		Assert.True(game.go_gameOver.active);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ADoubleTapOpensADialogOnceAndItsBackClosesItOnce()
	{
		Game.FreshPrefs();
		StartGame();
		// The second tap of each pair comes during the tween: options must open once, and the
		// second back must not leave the title as well.
		Game.Type("tap OptionsButton\ntap OptionsButton\nwait 0.5\ntap OptionsBack\ntap OptionsBack\nwait 0.5");
		Assert.Equal(State.titleScreen, game.currentGameState);
		Assert.False(game.go_options.active);

		// From pause, a second back must not close the pause dialog too, so Resume still returns
		// to play with the title hidden.
		Game.Type("tap StartButton\nwait 1\ntap PauseButton\nwait 0.5\ntap OptionsButton\nwait 0.5\ntap OptionsBack\ntap OptionsBack\nwait 0.5\ntap ResumeButton");
		Assert.Equal(State.playing, game.currentGameState);
		Assert.False(game.go_titleScreen.active);
	}

	[Fact]
	public void StoreSellsPowerupLevelsUpToFiveThenThePopUpOpensOverItAndLeadsBack()
	{
		Game.FreshPrefs();
		PlayerData.availableCoins = 8000;
		StartGame();
		// 8000 less the first level's price leaves 7,750, so level one costs 250 and level two is
		// listed at 500.
		string screen = Game.Type("tap StoreButton\nwait 0.5\ntap MagnetUpgrade\nscreen");
		Assert.Contains("label MagnetLevel: 1/5", screen);
		Assert.Contains("label MagnetPrice: 500", screen);
		Assert.Contains("label StoreCoinsLabel: 7,750", screen);
		// Five more taps but only four levels remain: 7,750 down to 250 means levels two to five
		// cost 7,500 together, and the fifth tap buys nothing once the price reads MAX.
		screen = Game.Type("tap MagnetUpgrade\ntap MagnetUpgrade\ntap MagnetUpgrade\ntap MagnetUpgrade\ntap MagnetUpgrade\nscreen");
		Assert.Contains("label MagnetPrice: MAX", screen);
		Assert.Equal(5, PlayerData.powerupMagnet);
		Assert.Equal(250, PlayerData.availableCoins);

		// The first boost level takes the last 250 coins; the second tap, with none left, opens
		// the not-enough-coins pop-up instead of buying.
		Game.Type("tap BoostUpgrade\ntap BoostUpgrade\nwait 0.5");
		Assert.Equal(State.notEnoughCoins, game.currentGameState);
		Assert.Equal(1, PlayerData.powerupBoost);
		Assert.Equal(0, PlayerData.availableCoins);
		Game.Type("tap NotEnoughCoinsClose\nwait 0.5");
		Assert.Equal(State.store, game.currentGameState);
		Assert.False(game.go_notEnoughCoins.active);

		// From the pop-up, Get Coins leads to the purchase dialog, and its back returns to the
		// store, not to the pop-up.
		Game.Type("tap BoostUpgrade\nwait 0.5\ntap GetCoinsButton\nwait 0.5\ntap IAPBack\nwait 0.5");
		Assert.Equal(State.store, game.currentGameState);
		Assert.True(game.go_store.active);
		Game.Type("tap StoreBack\nwait 0.5");
		Assert.Equal(State.titleScreen, game.currentGameState);
	}

	[Fact]
	public void BuyingTheFivePowerupsFirstLevelsAccomplishesBasicPowers()
	{
		Game.FreshPrefs();
		// 1250 coins cover exactly the first levels of the five powerups bought below.
		PlayerData.availableCoins = 1250;
		StartGame();
		string screen = Game.Type("tap StoreButton\nwait 0.5\ntap BoostUpgrade\ntap InvisibleUpgrade\ntap MagnetUpgrade\ntap MegaCoinUpgrade\nscreen");
		// The mission label must not show until the fifth powerup, so four purchases are not
		// enough.
		Assert.DoesNotContain("MissionUnlockedLabel", screen);
		screen = Game.Type("tap CoinValueUpgrade\nscreen");
		Assert.Contains("label MissionUnlockedLabel: Mission accomplished: All Prepped", screen);
		Assert.True(PlayerData.getMission(MissionsController.MissionList.BasicPowers));

		Game.Type("tap StoreBack\nwait 0.5\ntap MissionsButton\nwait 0.5");
		Mission row = Object.FindObjectsOfType(typeof(Mission)).Cast<Mission>().Single(m => m.missionType == MissionsController.MissionList.BasicPowers);
		Assert.True(row.spriteDone.gameObject.active);
	}

	[Fact]
	public void SoundSliderAtZeroSilencesCoinsPowerupsAndMissionsAndIsReadBackAfterARestart()
	{
		Game.FreshPrefs();
		StartGame();
		// Saved under a comma-decimal culture with its own minus sign, settings read back the same under another.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("sv-SE");
		// The tutorial reset in the daily bonus dialog is checked after the restart as a progress
		// of -1.
		Game.Type("tap OptionsButton\nwait 0.5\nslide SoundVolumeSlider 0\nslide SensitivitySlider 0.4\ntap OptionsBack\nwait 0.5"
			+ "\ntap DailyBonusButton\nwait 0.5\ntap TutorialResetButton\ntap DailyBonusBack\nwait 0.5");
		// A volume of zero reaches the coin, powerup and mission sounds, not only the slider.
		Assert.Equal(0f, Game.Find<CoinsController>().audio.volume);
		PowerupController[] powerups = Object.FindObjectsOfType(typeof(PowerupController)).Cast<PowerupController>().ToArray();
		Assert.NotEmpty(powerups);
		Assert.All(powerups, p => Assert.Equal(0f, p.audio.volume));
		Assert.Equal(0f, game.missionsController.audio.volume);

		// Start resets the culture to invariant, so the values saved under sv-SE must read back
		// under another culture.
		Game.Start(keepPrefs: true);
		string options = Game.Type("tap OptionsButton\nwait 0.5\nscreen");
		// Sliders print with two decimals; 0.4 saved under a comma culture must read back as 0.40.
		Assert.Contains("slider SoundVolumeSlider: 0.00", options);
		Assert.Contains("slider SensitivitySlider: 0.40", options);
		Assert.Equal(-1, PlayerData.currentRoadTutorialProgress);
		Assert.Equal(0f, Game.Find<CoinsController>().audio.volume);
	}

	[Fact]
	public void PacksFailUnpaidAndAddTheirPointsWhenPaid()
	{
		Game.FreshPrefs();
		StartGame();
		// Starts at IAP so the check below fails unless the handler really ran with the title
		// state; the handler stays on the static event until the next Game.Start empties it.
		GameController.gameState openedFrom = State.IAP;
		GameController.OnInPurchaseDialog += s => openedFrom = s;

		Game.Type("tap CoinsButton\nwait 0.5");
		Assert.Equal(State.titleScreen, openedFrom);
		// With no offer queued, the free coins button stays hidden.
		Assert.False(game.iapViewController.go_FreeCoinBtn.active);
		Game.Type("tap Pack1");
		// An unpaid purchase adds no coins and raises exactly one alert.
		Assert.Equal("Purchase Failed.", Muneris.alerts.Single().message);
		Assert.Equal(0, PlayerData.availableCoins);
		try {
			// Reset in finally so a failing tap cannot leave later purchases paid.
			Muneris.paidForTest = true;
			Game.Type("tap Pack2");
		} finally {
			Muneris.paidForTest = false;
		}
		// Pack2 paid from zero leaves 90000, and a paid purchase raises no second alert.
		Assert.Equal(90000, PlayerData.availableCoins);
		Assert.Single(Muneris.alerts);

		Muneris.Message offer = new Muneris.Message();
		offer.type = Muneris.MessageType.CREDIT;
		offer.credits = 700;
		Muneris.queuedOffers.Add(offer);
		// The queued credit offer shows when the dialog opens again; its button adds 700 to the
		// 90000 for 90700.
		Game.Type("tap IAPBack\nwait 0.5\ntap CoinsButton\nwait 0.5\ntap FreeCoinsButton");
		Assert.Equal(90700, PlayerData.availableCoins);
	}

	[Fact]
	public void MunerisCreditsAndMessagesReachThePlayerOnTheTitle()
	{
		Game.FreshPrefs();
		Muneris.Message credit = new Muneris.Message();
		credit.type = Muneris.MessageType.CREDIT;
		credit.credits = 500;
		Muneris.Message text = new Muneris.Message();
		text.type = Muneris.MessageType.MESSAGE;
		text.subject = "News";
		text.text = "Hello";
		Muneris.queuedMessages.Add(credit);
		Muneris.queuedMessages.Add(text);
		// Both queued messages are handled by the time the title shows: the credit adds 500 and
		// the text becomes the one alert.
		StartGame();
		Assert.Equal(500, PlayerData.availableCoins);
		Assert.Equal("Hello", Muneris.alerts.Single().message);

		// The same credit queued again is granted on returning to the title from pause, bringing
		// the total to 1000.
		Muneris.queuedMessages.Add(credit);
		Game.Type("tap StartButton\nwait 1\ntap PauseButton\nwait 0.5\ntap MainMenuButton\nwait 0.5");
		Assert.Equal(1000, PlayerData.availableCoins);
	}

	[Fact]
	public void DueStampsFillTheCardAndTheThirdGrantsOneGift()
	{
		Game.FreshPrefs();
		StartGame();
		DailyBonusController card = game.dailyBonusController;
		// The first stamp's time, saved under one culture, is read under another.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
		// Opening the card on a new day stamps it once, lighting the first stamp only.
		Game.Type("tap DailyBonusButton\nwait 0.5");
		Assert.Equal(1, PlayerData.numCollectedStamp);
		Assert.True(card.dialogInfo_Stamp[0].gameObject.active);
		Assert.False(card.dialogInfo_Stamp[1].gameObject.active);

		// Reopening on the same day adds no second stamp.
		Game.Type("tap DailyBonusBack\nwait 0.5\ntap DailyBonusButton\nwait 0.5");
		Assert.Equal(1, PlayerData.numCollectedStamp);

		int gifts = 0;
		// Counts gift events on the static event; Game.Start empties it for the next test.
		DailyBonusController.OnFinishGetBonusGift += () => gifts++;
		// Each added day stamps once more: 1 plus 2 gives 3, the full card.
		Game.Type("tap AddDayButton\nwait 0.5\ntap AddDayButton\nwait 0.5");
		Assert.Equal(3, PlayerData.numCollectedStamp);
		Assert.True(card.dialogInfo_Stamp.All(s => s.gameObject.active));
		// After the gift animation exactly one gift is granted, one utility item is added and the
		// card empties to zero stamps.
		Game.Type("wait 7");
		Assert.Equal(1, gifts);
		Assert.Equal(1, PlayerData.utilsResurrect + PlayerData.utilsAhead1000 + PlayerData.utilsAhead2500);
		Assert.Equal(0, PlayerData.numCollectedStamp);
		Assert.True(card.dialogInfo_Stamp.All(s => !s.gameObject.active));

		// Left while its gift shows, the card takes the next day's stamp as a stamp, not as a second gift.
		Game.Type("tap AddDayButton\nwait 0.5\ntap AddDayButton\nwait 0.5\ntap AddDayButton\nwait 3\ntap DailyBonusBack\nwait 1"
			+ "\ntap DailyBonusButton\nwait 0.5\ntap AddDayButton\nwait 4");
		// Two gifts in all, and the day added after reopening counts as one stamp.
		Assert.Equal(2, PlayerData.utilsResurrect + PlayerData.utilsAhead1000 + PlayerData.utilsAhead2500);
		Assert.Equal(1, PlayerData.numCollectedStamp);
		Assert.Empty(Engine.errors);
	}
}
