/*
 * Tracks the highest road tutorial segment reached, starting from saved progress on first use. A
 * higher index is logged, recorded and raised as an event, and SaveTutorialsDone writes it back to
 * the saved progress.
 */
using System;
using UnityEngine;

public class RoadTutorialController
{

	public static event Action<int, RoadCell.cellDirection> OnRoadTutorialTriggered;
	public static int LatestTutorialTriggered;
	public static int LastTutorialIndex = 3;

	static RoadTutorialController() {
		LatestTutorialTriggered = PlayerData.currentRoadTutorialProgress;
	}

	public static void TriggerTutorialIfNotShownYet(int tutorialIndex, RoadCell.cellDirection direction)
	{
		// Only strictly higher indices pass, and the index is recorded even with no subscribers,
		// so a skipped or unheard segment is never raised again.
		if (tutorialIndex > LatestTutorialTriggered)
		{
			FlurryController.LogEvent("Road Tutorial Segment Reached", "segment", tutorialIndex.ToString());
			LatestTutorialTriggered = tutorialIndex;
			if(OnRoadTutorialTriggered != null)
			{
				OnRoadTutorialTriggered(tutorialIndex, direction);
				Debug.Log("TriggerTutorialIfNotShownYet: " + tutorialIndex);
			}
		}
	}

	public static void SaveTutorialsDone()
	{
		PlayerData.currentRoadTutorialProgress = LatestTutorialTriggered;
	}
}
