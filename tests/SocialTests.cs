/*
 * Drives the game from its title screen through scripted taps and checks how the Facebook ranking,
 * score posting and Google Play achievements act on sign-in. Both the constructor and Dispose call
 * SignOut, so each test starts and ends signed out, with no Facebook scores and no recorded
 * achievements or leaderboard submissions. Rows gathers the ranking row objects that exist in the
 * scene at that moment.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The friends' ranking on Facebook, the best score's post and Google Play's achievements, from the
/// title screen. Each test starts signed out of both services, with no scores on Facebook.
/// </summary>
public class SocialTests : IDisposable
{
	public SocialTests() { SignOut(); }
	public void Dispose() { SignOut(); }

	static void SignOut()
	{
		Facebook.logout();
		Facebook.scores.Clear();
		PlayGameServices.signOut();
		PlayGameServices.unlockedAchievements.Clear();
		PlayGameServices.submittedScores.Clear();
	}

	static FacebookBtnInfo[] Rows()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(FacebookBtnInfo)).Cast<FacebookBtnInfo>().ToArray();
	}

	[Fact]
	public void RankingSignedOutShowsTheLoginAndAfterSignInListsThePendingScoreAmongFriends()
	{
		Game.FreshPrefs();
		Game.Start();
		PlayerData.highestScore = 1200;
		// While signed out, posting holds the best score as pending and the Facebook button shows
		// only the login and close choices.
		string screen = Game.Type("tap PostScoreButton\ntap FacebookButton\nwait 0.5\nscreen");
		Assert.Contains("tap: FacebookLogin, FacebookClose\n", screen);
		Assert.Empty(Rows());
		Assert.Empty(Facebook.scores);
		Assert.Equal(1200, PlayerData.pendToPostHighestScore);

		Facebook.addFriend("2", "Ann", 3000);
		Facebook.addFriend("3", "Bob", 500);
		// Signing in posts the pending 1200, then ranks by score from highest: Ann 3000, Local
		// Player 1200, Bob 500.
		screen = Game.Type("tap FacebookLogin\nwait 0.5\nscreen");
		Assert.Contains("label FacebookRank: 1\nlabel FacebookUserName: Ann\nlabel FacebookScore: 3000\n"
			+ "label FacebookRank: 2\nlabel FacebookUserName: Local Player\nlabel FacebookScore: 1200\n"
			+ "label FacebookRank: 3\nlabel FacebookUserName: Bob\nlabel FacebookScore: 500\n", screen);
		Assert.Contains("tap: FacebookClose\n", screen);
		Assert.Equal(0, PlayerData.pendToPostHighestScore);
		FacebookBtnInfo[] rows = Rows();
		// The row backgrounds are expected to alternate between the two sprites.
		Assert.Equal(new[] { "UI_icon_v", "UI_icon_v2", "UI_icon_v" }, rows.Select(r => r.uiss_BackGround.spriteName));
		// Each row is expected to have its own picture material with a texture loaded.
		Assert.Equal(3, rows.Select(r => r.uiTexture_UserPic.material).Distinct().Count(m => m.mainTexture != null));

		// Signed in, the best score is posted at once; closing clears the rows and opening lists them afresh.
		PlayerData.highestScore = 4000;
		screen = Game.Type("tap FacebookClose\nwait 0.5\ntap PostScoreButton\ntap FacebookButton\nwait 0.5\nscreen");
		// There are three rows, not six, because closing removed the earlier ones.
		Assert.Equal(3, Rows().Length);
		Assert.Contains("label FacebookRank: 1\nlabel FacebookUserName: Local Player\nlabel FacebookScore: 4000\n", screen);
	}

	[Fact]
	public void MissionUnlocksItsAchievementWhileSignedInAndOneAccomplishedSignedOutIsSentAtSignIn()
	{
		Game.FreshPrefs();
		Game.Start();
		GameController game = Game.Find<GameController>();
		Game.Type("tap StartButton\nwait 0.2");
		game.currentCoins = 100;
		// The mission shows as accomplished, but signed out nothing is unlocked or marked as sent.
		Assert.Contains("label MissionUnlockedLabel: Mission accomplished: Spare Change?", Game.Type("screen"));
		Assert.Empty(PlayGameServices.unlockedAchievements);
		Assert.False(PlayerData.lastTimeHaveSentAchievement);

		// The leaderboard button signs in first; the best score goes with the leaderboard.
		PlayerData.highestScore = 1500;
		Game.Type("tap PauseButton\ntap MainMenuButton\nwait 0.5\ntap LeaderBoardButton");
		Assert.Equal(new[] { "achievement_coin100" }, PlayGameServices.unlockedAchievements);
		Assert.Equal(new[] { "leaderboard_best_score=1500" }, PlayGameServices.submittedScores);

		Game.Type("tap StartButton\nwait 0.2");
		game.currentCoins = 250;
		// Once signed in, reaching 250 coins unlocks its achievement at once, and no mission label
		// is shown.
		Assert.DoesNotContain("MissionUnlockedLabel", Game.Type("screen"));
		Assert.Equal(new[] { "achievement_coin100", "achievement_coin250" }, PlayGameServices.unlockedAchievements);
	}
}
