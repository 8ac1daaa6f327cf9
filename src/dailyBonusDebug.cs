/*
 * Debug button whose ddb setting picks one action on click. addDay rewrites the next stamp time
 * and runs the stamp check; resetDay clears stamps and sets the next one a day out. addCoin adds
 * 10000 points, and tutorRest sets the tutorial progress values to -1 and the first-store flag
 * back on.
 */
using UnityEngine;

public class dailyBonusDebug : MonoBehaviour {
	
	public DailyBonusController dbc;
	public GameController gameController;
	public enum debugdb
	{
		addDay,
		resetDay,
		addCoin,
		tutorRest
	}
	public debugdb ddb;
	
	private void OnClick() {
		if(ddb == debugdb.addDay) {
			PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(-88640).ToString(System.Globalization.CultureInfo.InvariantCulture);
			gameController.checkGetStamp();
		} else if(ddb == debugdb.resetDay) {
			PlayerData.numCollectedStamp = 0;
			PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(86400).ToString(System.Globalization.CultureInfo.InvariantCulture);
		} else if(ddb == debugdb.addCoin) {
			GameController.GetVenderPoints(10000);
		} else if(ddb == debugdb.tutorRest) {
			PlayerData.isFirstTimeInCharStore = true;
			PlayerData.currentRoadTutorialProgress = -1;
			RoadTutorialController.LatestTutorialTriggered = -1;
		}
	}
}
