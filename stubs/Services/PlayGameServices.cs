// Stand-in for the Google Play Games plug-in, which can't be had here: signed out until something
// signs in; it records the achievements, scores and leaderboards it is told of, and prints the
// leaderboard it shows.
using System.Collections.Generic;

public static class PlayGameServices
{
	static bool _signedIn = false;
	public static readonly List<string> unlockedAchievements = new List<string>();
	public static readonly List<string> submittedScores = new List<string>();
	public static readonly List<string> shownLeaderboards = new List<string>();

	public static bool isSignedIn() { return _signedIn; }

	public static void authenticate() { _signedIn = true; }

	public static void signOut() { _signedIn = false; }

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		unlockedAchievements.Add(achievementId);
	}

	public static void submitScore(string leaderboardId, long score)
	{
		submittedScores.Add(leaderboardId + "=" + score);
	}

	public static void showLeaderboard(string leaderboardId)
	{
		shownLeaderboards.Add(leaderboardId);
		System.Console.WriteLine("google play leaderboard: " + leaderboardId);
	}
}
