using UnityEngine;

/// <summary>
/// GameController's members for the features that later issues fill in.
/// </summary>
public partial class GameController
{
	public void continueGame()
	{
	}
	
	public void setMapUILabel()
	{
	}
	
	public void disableMapAnimation()
	{
	}
	
	public void disableAskForContinueDialog() { }
}
