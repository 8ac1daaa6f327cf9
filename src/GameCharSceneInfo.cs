using System;
using System.Collections.Generic;

public enum GameControlType
{
	Button,
	Swipe
}

[Serializable]
public class CharPricing
{
	public PlayerController.playerCharacters charType;
	public int price;
}

[Serializable]
public class MissionAchievement
{
	public MissionsController.MissionList missionKey;
	public string missionGoogleKey;
}

/// <summary>
/// The settings of one bundle: character prices, achievement keys, the way of steering and the
/// character a new player owns.
/// </summary>
[Serializable]
public class GameCharSceneInfo
{
	public string bundleID;
	public List<CharPricing> charPricing;
	public List<MissionAchievement> missionAchievementList;
	public GameControlType gameControlType;
	public PlayerController.playerCharacters ownedChar;
}
