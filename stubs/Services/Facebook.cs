// Stand-in for the Facebook SDK (sign-in, the app's scores, profile pictures), which can't be had
// here: one local player signs in; scores are kept as they are posted, one for each user, and
// answered highest first, as Facebook's scores list is; the friends' list stays empty unless a
// test adds friends; pictures are blank.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Facebook
{
	public class Score { public string userId, userName; public int score; }

	public const string localPlayerId = "100001";
	public const string localPlayerName = "Local Player";

	static string _userId;
	/// <summary>The scores of the player and the friends, as posted.</summary>
	public static readonly List<Score> scores = new List<Score>();

	public static bool isLoggedIn() { return _userId != null; }
	public static string userId() { return _userId; }

	public static void login(Action onLoggedIn)
	{
		_userId = localPlayerId;
		onLoggedIn();
	}

	public static void logout() { _userId = null; }

	/// <summary>The signed-in player's score; it replaces the one posted before.</summary>
	public static void postScore(int score)
	{
		scores.RemoveAll(s => s.userId == _userId);
		scores.Add(new Score { userId = _userId, userName = localPlayerName, score = score });
	}

	public static void getScores(Action<List<Score>> onScores)
	{
		onScores(scores.OrderByDescending(s => s.score).ToList());
	}

	public static void getPicture(string userId, Action<string, Texture2D> onPicture)
	{
		onPicture(userId, new Texture2D(50, 50));
	}

	/// <summary>A test's own call: a friend of the player, with the score the friend posted.</summary>
	public static void addFriend(string id, string name, int score)
	{
		scores.Add(new Score { userId = id, userName = name, score = score });
	}
}
