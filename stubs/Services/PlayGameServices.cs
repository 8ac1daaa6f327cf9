// Stand-in for the Google Play Games plug-in, which can't be had here: signed out until something
// signs in; it records the achievements and scores it is told of, and prints what Google Play
// would show: an achievement's completion notice when asked for, and the leaderboard with the
// player's submitted score.
using System.Collections.Generic;

public static class PlayGameServices
{
	static bool _signedIn = false;
	public static readonly List<string> unlockedAchievements = new List<string>();
	public static readonly List<string> submittedScores = new List<string>();

	public static bool isSignedIn() { return _signedIn; }

	public static void authenticate() { _signedIn = true; }

	public static void signOut() { _signedIn = false; }

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		unlockedAchievements.Add(achievementId);
		if (showsCompletionNotification) System.Console.WriteLine("google play: achievement unlocked: " + achievementId);
	}

	public static void submitScore(string leaderboardId, long score)
	{
		submittedScores.Add(leaderboardId + "=" + score);
	}

	public static void showLeaderboard(string leaderboardId)
	{
		string score = submittedScores.FindLast(s => s.StartsWith(leaderboardId + "="));
		System.Console.WriteLine("google play leaderboard " + leaderboardId + ": "
			+ (score == null ? "no score of yours" : "your score " + score.Substring(leaderboardId.Length + 1)));
	}
}
