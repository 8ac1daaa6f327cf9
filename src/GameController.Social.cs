using UnityEngine;

/// <summary>
/// The friends' ranking on Facebook, the best score's post and Google Play's leaderboard.
/// </summary>
public partial class GameController
{
	public GameObject go_facebookList;
	public UIButtonTween uibt_facebookList;
	public FacebookRankingController facebookRanking;
	
	void hideFacebookList()
	{
		facebookRanking.resetFBFDScore();
		hideDialog(uibt_facebookList);
	}
	
	/// <summary>
	/// Posts the best score for the signed-in player; signed out, it is kept and posted after the
	/// next sign-in.
	/// </summary>
	void postScoreFB()
	{
		if(SocialNetworkingController.IsLoggedIn())
			FBLeaderboardController.GetInstance().postScore(PlayerData.highestScore);
		else
			PlayerData.pendToPostHighestScore = PlayerData.highestScore;
	}
	
	/// <summary>
	/// Shows Google Play's leaderboard with the best score, signing in first when signed out.
	/// </summary>
	void showLeaderBoard()
	{
		if(!GoogleGameController.GetInstance().isAuthenticated())
			GoogleGameController.GetInstance().signIn();
		GoogleGameController.GetInstance().showLeaderboard(PlayerData.highestScore);
	}
	
	public void disableFacebookDialog()
	{
		go_facebookList.SetActiveRecursively(false);
		facebookRanking.uiDragCam.enabled = false;
	}
	
	public void enableFacebookDragging()
	{
		facebookRanking.uiDragCam.enabled = true;
	}
}
