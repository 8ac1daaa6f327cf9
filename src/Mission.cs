/*
 * Displays one mission row. init stores the mission type and its saved completion flag. Each frame
 * while active, Update points the two label localizers at the mission's name and info keys and
 * shows either the done or the not-done sprite. Subscribing to
 * MissionsController.OnMissionCompleted lets the row re-read the saved flag when its own mission
 * completes.
 */
using UnityEngine;

public class Mission : MonoBehaviour {
	
	public UILabel missionName;
	public UILabel missionInfo;
	private UILocalizeWithFont _UILocalizeWithFont_missionName;
	private UILocalizeWithFont _UILocalizeWithFont_missionInfo;
	
	public UISprite spriteDone;
	public UISprite spriteNotDone;
	
	public MissionsController.MissionList missionType;
	bool _missionCompleted = false;
	
	public void init (MissionsController.MissionList type)
	{
		missionType = type;
		
		_missionCompleted = PlayerData.getMission(missionType);
	}
	
	// Use this for initialization
	void Start () {
		MissionsController.OnMissionCompleted += onMissionCompleted;
	}
	
	void initLocalize()
	{
		if(!_UILocalizeWithFont_missionName)
		{
			_UILocalizeWithFont_missionName = missionName.GetComponent<UILocalizeWithFont>();
		}
		if(!_UILocalizeWithFont_missionInfo)
		{
			_UILocalizeWithFont_missionInfo = missionInfo.GetComponent<UILocalizeWithFont>();
		}
	}
	
	
	void OnDestroy()
	{
		MissionsController.OnMissionCompleted -= onMissionCompleted;
	}
	
	void onMissionCompleted(MissionsController.MissionList mission)
	{
		if(mission == missionType)
		{
			_missionCompleted = PlayerData.getMission(missionType);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(gameObject.active)
		{
			initLocalize();
			
			// Setting the keys every frame is cheap because Localize returns early unless the key
			// or the language has changed.
			_UILocalizeWithFont_missionName.key = MissionsController.getMissionName(missionType);
			_UILocalizeWithFont_missionInfo.key = MissionsController.getMissionInfo(missionType);
			_UILocalizeWithFont_missionName.Localize();
			_UILocalizeWithFont_missionInfo.Localize();
			
			spriteDone.transform.gameObject.SetActiveRecursively(_missionCompleted);
			spriteNotDone.transform.gameObject.SetActiveRecursively(!_missionCompleted);
		}
	}
}
