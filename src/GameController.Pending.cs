using UnityEngine;

/// <summary>
/// GameController's members for the features that later issues fill in.
/// </summary>
public partial class GameController
{
	public static void GetVenderPoints(int points)
	{
	}
	
	public static void IntrepretMunerisAlertOption(string option)
	{
	}
	
	public static void ClosePopUp()
	{
	}
	
	public void checkGetStamp()
	{
	}
	
	public void checkingBonus()
	{
	}
	
	public void disableOptions() { }
	public void enableOptionsDragging() { }
	public void disableStats() { }
	public void disableMissionDialog() { }
	public void enableMissionDragging() { }
	public void disableStore() { }
	public void enableStoreDragging() { }
	public void disableIAPDialog() { }
	public void enableIAPDragging() { }
	public void disableNotEnoughCoinsDialog() { }
	public void disableFacebookDialog() { }
	public void enableFacebookDragging() { }
	public void disableDailyBonusDialog() { }
}
