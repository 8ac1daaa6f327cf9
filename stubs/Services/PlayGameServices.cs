// Stand-in for the Google Play Games plug-in, which can't be had here: signed out until something
// signs in; it records the achievements it is told.
using System.Collections.Generic;

public static class PlayGameServices
{
	static bool _signedIn = false;
	public static readonly List<string> unlockedAchievements = new List<string>();

	public static bool isSignedIn() { return _signedIn; }

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		unlockedAchievements.Add(achievementId);
	}
}
