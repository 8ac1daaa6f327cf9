/*
 * Tests drive the character store through scripted taps and waits, then read the printed screen
 * and the PlayerData fields to check coins, unlocks, gear and game state. Most tests enter through
 * OpenStore, which resets prefs, starts the game, caches the controllers and sets the coin balance
 * before tapping into the store from the title. One test reaches the store from the mission report
 * instead, and sets its own controller field.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The character store, opened from the title with the coins a test gives the player.
/// </summary>
public class StoreTests
{
	/// <summary>
	/// Set by OpenStore, or directly in the mission-report test; each test reassigns it after
	/// Game.Start.
	/// </summary>
	GameController game;
	CharacterShopController shop;

	/// <summary>
	/// Prefs are cleared before Start so first-visit behaviour such as the tutorial appears. Coins
	/// are written after Start, and the returned string is the screen printed once the store has
	/// opened.
	/// </summary>
	string OpenStore(int coins)
	{
		Game.FreshPrefs();
		Game.Start();
		game = Game.Find<GameController>();
		shop = Game.Find<CharacterShopController>();
		PlayerData.availableCoins = coins;
		return Game.Type("tap CharacterStoreButton\nwait 0.5\nscreen");
	}

	[Fact]
	public void BuyingSpendsThePriceOrOpensNotEnoughCoinsOverTheStore()
	{
		Assert.Contains("label PageLabel: 1/6", OpenStore(6000));
		Assert.DoesNotContain("BuyButton", Game.Type("screen"));

		// Next moves to page 2. From 6000 coins, the 5,000 price leaves 1000, and the bought
		// character becomes the current one.
		string screen = Game.Type("tap NextButton\nscreen\ntap BuyButton\nscreen");
		Assert.Contains("label PriceLabel: 5,000", screen);
		Assert.Equal(1000, PlayerData.availableCoins);
		Assert.True(PlayerData.getCharacterUnlocked(PlayerController.playerCharacters.lizard));
		Assert.Equal(PlayerController.playerCharacters.lizard, PlayerData.currentCharacter);
		Assert.True(PlayerData.getMission(MissionsController.MissionList.Char2));

		// Page 3 costs more than the 1000 left, so Buy opens the pop-up instead and takes no
		// coins.
		screen = Game.Type("tap NextButton\ntap BuyButton\nwait 0.5\nscreen");
		Assert.Equal(GameController.gameState.notEnoughCoins, game.currentGameState);
		Assert.Contains("label NotEnoughCoinsLabel", screen);
		Assert.Equal(1000, PlayerData.availableCoins);
		Assert.False(PlayerData.getCharacterUnlocked(PlayerController.playerCharacters.panda));

		screen = Game.Type("tap NotEnoughCoinsClose\nwait 0.5\nscreen");
		Assert.Equal(GameController.gameState.characterStore, game.currentGameState);
		Assert.DoesNotContain("NotEnoughCoins", screen);
		// Closing the pop-up keeps the store on the character that was being bought.
		Assert.Contains("label PageLabel: 3/6", screen);

		// The coin packs asked for from the pop-up close back to the store on the same character.
		Game.Type("tap BuyButton\nwait 0.5\ntap GetCoinsButton\nwait 1.2");
		Assert.Equal(GameController.gameState.IAP, game.currentGameState);
		screen = Game.Type("tap IAPBack\nwait 1\nscreen");
		Assert.Equal(GameController.gameState.characterStore, game.currentGameState);
		Assert.Contains("label PageLabel: 3/6", screen);
	}

	[Fact]
	public void GoAndBackDoNothingUnderTheNotEnoughCoinsPopUp()
	{
		Game.FreshPrefs();
		Game.Start();
		game = Game.Find<GameController>();
		Game.Type("tap StartButton\nwait 0.5");
		game.toMissionReport();
		// After the report, the store is opened from the screen reached by OK. Next and Buy there
		// are refused for lack of coins.
		Game.Type("wait 0.5\ntap MissionReportOK\nwait 0.5\ntap CharacterStoreButton\nwait 0.5\ntap NextButton\ntap BuyButton\nwait 0.5");
		Assert.Equal(GameController.gameState.notEnoughCoins, game.currentGameState);

		// Back and Go are tapped while the pop-up is open, and the state must stay unchanged.
		Game.Type("tap StoreBackButton\ntap GoButton\nwait 1.5");
		Assert.Equal(GameController.gameState.notEnoughCoins, game.currentGameState);
		Game.Type("tap NotEnoughCoinsClose\nwait 0.5");
		Assert.Equal(GameController.gameState.characterStore, game.currentGameState);
		Assert.Contains("label PageLabel: 2/6", Game.Type("screen"));
		Game.Type("tap StoreBackButton\nwait 1.2");
		// Back leaves to the screen the store was opened from, which is gameOver rather than the
		// title.
		Assert.Equal(GameController.gameState.gameOver, game.currentGameState);
	}

	[Fact]
	public void UpgradeSpendsCoinsAndUnequippingHidesTheGear()
	{
		OpenStore(700);
		GameObject helmet = shop.storeCharacterData[0].playerController.go_helmet;
		// Two Equip taps toggle the helmet off and on again, and the check shows it ends hidden.
		Game.Type("tap HelmetEquip\ntap HelmetEquip");
		Assert.False(helmet.active);

		// Upgrading from 700 to 200 coins puts the price of level 1 at 500 and shows the helmet
		// again.
		Assert.Contains("label HelmetLevel: 1/5", Game.Type("tap HelmetUpgrade\nscreen"));
		Assert.Equal(1, PlayerData.utilsHelmet);
		Assert.Equal(200, PlayerData.availableCoins);
		Assert.True(helmet.active);

		Game.Type("tap HelmetEquip");
		Assert.False(helmet.active);
		Assert.False(PlayerData.isUtilsHelmetEquipied);

		// 200 coins is below the next level's price, so the level and balance stay as they were.
		Game.Type("tap HelmetUpgrade");
		Assert.Equal(GameController.gameState.notEnoughCoins, game.currentGameState);
		Assert.Equal(1, PlayerData.utilsHelmet);
		Assert.Equal(200, PlayerData.availableCoins);
	}

	[Fact]
	public void BrowsingWrapsButTheArrowsHideAtTheEnds()
	{
		string screen = OpenStore(0);
		Assert.DoesNotContain(" PreviousButton", screen);

		// Five Next taps go from page 1 to page 6, the last one.
		screen = Game.Type("tap NextButton\ntap NextButton\ntap NextButton\ntap NextButton\ntap NextButton\nscreen");
		Assert.Contains("label PageLabel: 6/6", screen);
		Assert.Contains("PreviousButton", screen);
		Assert.DoesNotContain(" NextButton", screen);

		// Called directly past the last page, penguin wraps to hamster, and Previous comes back.
		shop.switchToNextCharacter();
		Assert.Equal(PlayerController.playerCharacters.hamster, shop.getCurrentPlayerCharacters());
		shop.switchToPreviousCharacter();
		Assert.Equal(PlayerController.playerCharacters.penguin, shop.getCurrentPlayerCharacters());
	}

	[Fact]
	public void TutorialShowsOnTheFirstVisitOnlyAndBackReturnsToTheTitle()
	{
		Assert.Contains("label TutorialText: Browse", OpenStore(0));

		// Three Next taps step through and close the tutorial, which clears the first-visit flag.
		string screen = Game.Type("tap TutorialNextButton\ntap TutorialNextButton\ntap TutorialNextButton\nscreen");
		Assert.DoesNotContain("TutorialText", screen);
		Assert.False(PlayerData.isFirstTimeInCharStore);

		screen = Game.Type("tap StoreBackButton\nwait 1.2\nscreen");
		Assert.Equal(GameController.gameState.titleScreen, game.currentGameState);
		Assert.Contains("label TitleLabel", screen);
		Assert.DoesNotContain("PageLabel", screen);

		screen = Game.Type("tap CharacterStoreButton\nwait 0.5\nscreen");
		Assert.Contains("label PageLabel: 1/6", screen);
		Assert.DoesNotContain("TutorialText", screen);
	}
}
