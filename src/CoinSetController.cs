using UnityEngine;

public class CoinSetController : MonoBehaviour 
{
	#region INSPECTOR VARIABLES
	public CoinController [] coins;
	#endregion
	
	#region CORE
	/// <summary>
	/// Inits all coins with a reference to belonged to cells
	/// </summary>
	public void init(RoadCell cell)
	{
		// Binds every coin in the set to the cell, so collection is only checked while the player
		// is on that cell.
		foreach(CoinController coin in coins)
		{
			coin.init(cell);	
		}
	}
	#endregion
}
