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
	
	public static FBLeaderboardController GetInstance()
	{
		return _Instance;
	}
	
	public void init(AfterTokenFetchAction action)
	{
	}
	
	public void getScores()
	{
	}
	
	public bool isCurrentPlayer(string fbID)
	{
		return false;
	}
}
