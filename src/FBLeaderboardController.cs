using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The Facebook friends' scores.
/// </summary>
public class FBLeaderboardController
{
	public enum AfterTokenFetchAction
	{
		GetScore
	}
	
	[Serializable]
	public class ScoreInfo
	{
		public string fbID;
		public string name;
		public string score;
	}
	
	public static event Action<List<ScoreInfo>> OnScoresGet;
	public static event Action<string, Texture> OnThumbnailGet;
	
	private static FBLeaderboardController _Instance = new FBLeaderboardController();
	
	private AfterTokenFetchAction _afterTokenFetchAction;
	
	public static FBLeaderboardController GetInstance()
	{
		return _Instance;
	}
	
	/// <summary>
	/// Signs in for a token, then posts the best score kept while signed out and does the action.
	/// </summary>
	public void init(AfterTokenFetchAction action)
	{
		_afterTokenFetchAction = action;
		SocialNetworkingController.Login(onTokenFetched);
	}
	
	private void onTokenFetched()
	{
		if(PlayerData.pendToPostHighestScore > 0)
		{
			postScore(PlayerData.pendToPostHighestScore);
			PlayerData.pendToPostHighestScore = 0;
		}
		if(_afterTokenFetchAction == AfterTokenFetchAction.GetScore)
			getScores();
	}
	
	public void postScore(int score)
	{
		Facebook.postScore(score);
	}
	
	/// <summary>
	/// The player's and friends' scores come through OnScoresGet, then each one's picture through
	/// OnThumbnailGet.
	/// </summary>
	public void getScores()
	{
		Facebook.getScores(onScores);
	}
	
	private void onScores(List<Facebook.Score> scores)
	{
		List<ScoreInfo> ls = new List<ScoreInfo>();
		foreach(Facebook.Score s in scores)
		{
			ScoreInfo info = new ScoreInfo();
			info.fbID = s.userId;
			info.name = s.userName;
			info.score = s.score.ToString();
			ls.Add(info);
		}
		if(OnScoresGet != null)
			OnScoresGet(ls);
		foreach(ScoreInfo info in ls)
			Facebook.getPicture(info.fbID, onPicture);
	}
	
	private void onPicture(string fbID, Texture2D t)
	{
		if(OnThumbnailGet != null)
			OnThumbnailGet(fbID, t);
	}
	
	public bool isCurrentPlayer(string fbID)
	{
		return fbID == Facebook.userId();
	}
}
