/// <summary>
/// The player's Google Play Games session.
/// </summary>
public class GoogleGameController
{
	private const string _leaderboardID = "leaderboard_best_score";
	
	private static GoogleGameController _Instance = new GoogleGameController();

	public static GoogleGameController GetInstance()
	{
		return _Instance;
	}

	public bool isAuthenticated()
	{
		return PlayGameServices.isSignedIn();
	}

	/// <summary>
	/// Signs in; the missions accomplished while signed out are then sent as achievements.
	/// </summary>
	public void signIn()
	{
		PlayGameServices.authenticate();
		if(PlayerData.lastTimeHaveSentAchievement)
			return;
		for(int i = 0; i < (int)MissionsController.MissionList.NONE; i++)
		{
			MissionsController.MissionList mission = (MissionsController.MissionList)i;
			if(PlayerData.getMission(mission))
				PlayGameServices.unlockAchievement(GameCharSceneSetting.GetGameCharSceneSetting().getAchievementGoogleKey(mission), false);
		}
		PlayerData.lastTimeHaveSentAchievement = true;
	}

	/// <summary>
	/// Submits the score to the best score's leaderboard and shows it.
	/// </summary>
	public void showLeaderboard(int score)
	{
		PlayGameServices.submitScore(_leaderboardID, score);
		PlayGameServices.showLeaderboard(_leaderboardID);
	}
}
