/*
 * Keeps one persistent scene-wide component that turns an inspector-filled list of per-bundle
 * settings into lookups for the running app's bundle. Awake builds the bundle-ID map, and Start
 * then reads the current bundle's entry to fill the character price and mission achievement maps.
 * Callers reach the surviving copy through the static accessor and query prices or achievement
 * keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCharSceneSetting : MonoBehaviour {

	public List<GameCharSceneInfo> GameCharSceneInfoList;
	public Dictionary<string, GameCharSceneInfo> GameCharSceneMaps = new Dictionary<string, GameCharSceneInfo>();
	public Dictionary<PlayerController.playerCharacters, int> PricingMaps = new Dictionary<PlayerController.playerCharacters, int>();
	public Dictionary<MissionsController.MissionList, string> missionAchievementMaps = new Dictionary<MissionsController.MissionList, string>();
	private GameCharSceneInfo currentGameCharSceneInfo;
	static private GameCharSceneSetting _Instance = null;

	void Awake ()
	{
		// The count includes this component, so more than one means another copy already exists;
		// this one is destroyed and returns before it can overwrite _Instance or rebuild maps.
		if (FindObjectsOfType(typeof(GameCharSceneSetting)).Length > 1)
		{
			DestroyImmediate(this);

			Debug.Log("Double GameCharSceneSetting");
			return;
		}
		_Instance = this;
		DontDestroyOnLoad(this.gameObject);
		init ();
	}

	public static GameCharSceneSetting GetGameCharSceneSetting()
	{
		return _Instance;
	}

	void Start()
	{
		initCurrentGameCharSceneInfo ();
		initAchievementList ();
	}

	private void initCurrentGameCharSceneInfo(){
		// Relies on init having run in Awake; the indexer throws if the current bundle ID has no
		// entry.
		currentGameCharSceneInfo = GameCharSceneMaps[AppConfigController.GetCurrentAppConfig().bundleID];
		for (int i = 0; i < currentGameCharSceneInfo.charPricing.Count; i++) {
			// When a character type repeats, the first listed price is kept and later ones are
			// only logged.
			if(!PricingMaps.ContainsKey(currentGameCharSceneInfo.charPricing[i].charType)){
				PricingMaps.Add(currentGameCharSceneInfo.charPricing[i].charType, currentGameCharSceneInfo.charPricing[i].price);
			}
			else{
				Debug.LogWarning("Repeated char pricing");
			}
		}
	}

	private void init(){
		for (int i = 0; i < GameCharSceneInfoList.Count; i++) {
			// Repeated bundle IDs follow the same first-entry-wins rule.
			if(!GameCharSceneMaps.ContainsKey(GameCharSceneInfoList[i].bundleID)){
				GameCharSceneMaps.Add(GameCharSceneInfoList[i].bundleID, GameCharSceneInfoList[i]);
			}
			else{
				Debug.LogWarning("Repeated Bundle ID");
			}
		}
	}

	private void initAchievementList(){
		List<MissionAchievement> ma = GameCharSceneMaps [AppConfigController.GetCurrentAppConfig ().bundleID].missionAchievementList;

		for (int i = 0; i < ma.Count; i++) {
			if(!missionAchievementMaps.ContainsKey(ma[i].missionKey)){
				missionAchievementMaps.Add(ma[i].missionKey,ma[i].missionGoogleKey);
			}
			else{
				Debug.LogWarning("Repeated mission Key");
			}
		}
	}
	
	public GameCharSceneInfo getGameCharSceneInfo(){
		return currentGameCharSceneInfo;
	}

	public int getCharPricing(PlayerController.playerCharacters pp){
		// Throws KeyNotFoundException for a character missing from the current bundle's pricing
		// list.
		return PricingMaps [pp];
	}

	public string getAchievementGoogleKey(MissionsController.MissionList ml){
		return missionAchievementMaps [ml];
	}
}
