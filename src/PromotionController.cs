/*
 * Holds the promotion lists and has private helpers that draw random indices or measure the time
 * left until the stored collect stamp.
 */
using System;

using UnityEngine;

public class PromotionController : MonoBehaviour {

	public PromotionClass PromotionClassList = new PromotionClass();
	private void genPromotion()
	{
		int i = UnityEngine.Random.Range(0,3);
		switch(i)
		{
		case 0:
			break;
		case 1:
			break;
		case 2:
			break;
		}

	}
	private void promoteCharType()
	{
		// Parses the stamp with the invariant culture and subtracts the current time, so a
		// negative value means the stamp has passed; a malformed stamp makes DateTime.Parse throw.
		float timeLeft = (float)(DateTime.Parse(PlayerData.nextCollectStampTime, System.Globalization.CultureInfo.InvariantCulture) - TimeManager.GetCurrentDateTime()).TotalSeconds;
		if(timeLeft < 0)
		{
		}
	}
	private void promotePowerUpType()
	{
		int i = UnityEngine.Random.Range(0,2);
		switch(i)
		{
		case 0:
			break;
		case 1:
			break;
		}
	}
	private void promoteIAPType()
	{
		int i = UnityEngine.Random.Range(0,5);
	}
	


}
