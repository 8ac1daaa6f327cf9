/*
 * Keeps the player's lasting state in PlayerPrefs, one string key per value, and every value goes
 * through Encrypt before it is written and Decrypt after it is read. Each getter returns a fixed
 * default when its key is absent; otherwise it parses the decrypted text back into an int, float,
 * bool, enum or string. Each setter writes and then calls PlayerPrefs.Save at once, so every
 * assignment reaches storage. Several keys include currentCharacter, so gear levels, equip flags
 * and usage counts follow whichever character is current when the call is made.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

public static class PlayerData{
	/// <summary>
	/// Shared by every Encrypt and Decrypt call, so a stored value is read back with the same key
	/// that wrote it.
	/// </summary>
	private static string _key = "PLACEHOLDER_KEY";
	
	/// <summary>
	/// Raised only from the settingsSoundVolume setter, after the new value has been saved, and it
	/// passes the new volume to subscribers.
	/// </summary>
	public static event Action<float> OnSoundVolumeChanged;
	
	
	
	/// <summary>
	/// Like the other int getters, this returns 0 when the key was never written. If the stored
	/// text is not an integer, Int32.Parse throws FormatException instead of falling back to the
	/// default.
	/// </summary>
	public static int highestScore
	{
		get {
			if(PlayerPrefs.HasKey("highestScore"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("highestScore")));
			}
			else {
				return 0;
			}
		}
		set {
			// The int is stored as its decimal text, so 1500 is saved as the encrypted form of
			// "1500".
			PlayerPrefs.SetString("highestScore",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int pendToPostHighestScore
	{
		get {
			if(PlayerPrefs.HasKey("pendToPostHighestScore"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("pendToPostHighestScore")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("pendToPostHighestScore",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	
	public static int longestRun
	{
		get {
			if(PlayerPrefs.HasKey("longestRun"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("longestRun")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("longestRun",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	

	
	public static int mostCoins
	{
		get {
			if(PlayerPrefs.HasKey("mostCoins"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("mostCoins")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("mostCoins",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int totalGames
	{
		get {
			if(PlayerPrefs.HasKey("totalGames"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("totalGames")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("totalGames",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int totalDistance
	{
		get {
			if(PlayerPrefs.HasKey("totalDistance"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("totalDistance")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("totalDistance",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int totalCoins
	{
		get {
			if(PlayerPrefs.HasKey("totalCoins"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("totalCoins")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("totalCoins",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Kept under its own key, apart from totalCoins; nothing here links the two, so each must be
	/// updated on its own.
	/// </summary>
	public static int availableCoins
	{
		get {
			if(PlayerPrefs.HasKey("availableCoins"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("availableCoins")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("availableCoins",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	
	public static int highestMultiplier
	{
		get {
			if(PlayerPrefs.HasKey("highestMultiplier"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("highestMultiplier")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("highestMultiplier",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	
	
	
	/// <summary>
	/// Defaults to 1, which makes InputController's swipe threshold 1 - 1 = 0, so any movement past
	/// swipeTolerance in a direction counts.
	/// </summary>
	public static float settingsSensitivity
	{
		get {
			if(PlayerPrefs.HasKey("settingsSensitivity"))
			{
				// Written and read in the invariant culture, so a save reads the same whatever the
				// device's locale.
				return float.Parse(Decrypt(PlayerPrefs.GetString("settingsSensitivity")), CultureInfo.InvariantCulture);
			}
			else {
				return 1f;
			}
		}
		set {
			PlayerPrefs.SetString("settingsSensitivity",Encrypt(value.ToString(CultureInfo.InvariantCulture)));
			PlayerPrefs.Save();
		}
	}
	
	
	/// <summary>
	/// Unlike the other settings, setting this also raises OnSoundVolumeChanged after the save, so
	/// listeners are handed a value that is already stored.
	/// </summary>
	public static float settingsSoundVolume
	{
		get {
			if(PlayerPrefs.HasKey("settingsSoundVolume"))
			{
				return float.Parse(Decrypt(PlayerPrefs.GetString("settingsSoundVolume")), CultureInfo.InvariantCulture);
			}
			else {
				return 1f;
			}
		}
		set {
			PlayerPrefs.SetString("settingsSoundVolume",Encrypt(value.ToString(CultureInfo.InvariantCulture)));
			PlayerPrefs.Save();
			
			if(OnSoundVolumeChanged!=null) {
				OnSoundVolumeChanged(value);
			}
			
		}
	}
	
	/// <summary>
	/// Saved like the sound volume but raises no event, so code holding the old music volume is not
	/// told of a change.
	/// </summary>
	public static float settingsMusicVolume
	{
		get {
			if(PlayerPrefs.HasKey("settingsMusicVolume"))
			{
				return float.Parse(Decrypt(PlayerPrefs.GetString("settingsMusicVolume")), CultureInfo.InvariantCulture);
			}
			else {
				return 1f;
			}
		}
		set {
			PlayerPrefs.SetString("settingsMusicVolume",Encrypt(value.ToString(CultureInfo.InvariantCulture)));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The only int here whose default is -1 rather than 0, so an absent key reads differently from
	/// a stored 0.
	/// </summary>
	public static int currentRoadTutorialProgress
	{
		get {
			if(PlayerPrefs.HasKey("currentRoadTutorialProgress"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("currentRoadTutorialProgress")), CultureInfo.InvariantCulture);
			}
			else {
				return -1;
			}
		}
		set {
			PlayerPrefs.SetString("currentRoadTutorialProgress",Encrypt(value.ToString(CultureInfo.InvariantCulture)));
			PlayerPrefs.Save();
		}
	}
	
	
	public static int powerupMagnet
	{
		get {
			if(PlayerPrefs.HasKey("powerupMagnet"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("powerupMagnet")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("powerupMagnet",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	
	public static int powerupMegaCoin
	{
		get {
			if(PlayerPrefs.HasKey("powerupMegaCoin"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("powerupMegaCoin")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("powerupMegaCoin",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	
	public static int powerupInvisibility
	{
		get {
			if(PlayerPrefs.HasKey("powerupInvisibility"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("powerupInvisibility")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("powerupInvisibility",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	
	
	public static int powerupBoost
	{
		get {
			if(PlayerPrefs.HasKey("powerupBoost"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("powerupBoost")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("powerupBoost",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int powerupCoinValues
	{
		get {
			if(PlayerPrefs.HasKey("powerupCoinValues"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("powerupCoinValues")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("powerupCoinValues",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int utilsResurrect
	{
		get {
			if(PlayerPrefs.HasKey("utilsResurrect"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("utilsResurrect")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("utilsResurrect",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int utilsAhead1000
	{
		get {
			if(PlayerPrefs.HasKey("utilsAhead1000"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("utilsAhead1000")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("utilsAhead1000",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int utilsAhead2500
	{
		get {
			if(PlayerPrefs.HasKey("utilsAhead2500"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("utilsAhead2500")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("utilsAhead2500",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// The key is built from currentCharacter's enum name, for example utilsHelmet_panda while
	/// panda is current. Reading currentCharacter may itself read PlayerPrefs or fall back to the
	/// scene setting.
	/// </summary>
	public static int utilsHelmet
	{
		get {
			if(PlayerPrefs.HasKey("utilsHelmet_"+currentCharacter))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("utilsHelmet_"+currentCharacter)));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("utilsHelmet_"+currentCharacter,Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int utilsBoots
	{
		get {
			if(PlayerPrefs.HasKey("utilsBoots_"+currentCharacter))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("utilsBoots_"+currentCharacter)));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("utilsBoots_"+currentCharacter,Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int utilsShield
	{
		get {
			if(PlayerPrefs.HasKey("utilsShield_"+currentCharacter))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("utilsShield_"+currentCharacter)));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("utilsShield_"+currentCharacter,Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Equip flags default to true, so a character with no saved flag counts as wearing the item.
	/// </summary>
	public static bool isUtilsHelmetEquipied
	{
		get {
			if(PlayerPrefs.HasKey("isUtilsHelmetEquipied_"+currentCharacter))
			{
				return Boolean.Parse(Decrypt(PlayerPrefs.GetString("isUtilsHelmetEquipied_"+currentCharacter)));
			}
			else {
				return true;
			}
		}
		set {
			PlayerPrefs.SetString("isUtilsHelmetEquipied_"+currentCharacter,Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static bool isUtilsBootsEquipied
	{
		get {
			if(PlayerPrefs.HasKey("isUtilsBootsEquipied_"+currentCharacter))
			{
				return Boolean.Parse(Decrypt(PlayerPrefs.GetString("isUtilsBootsEquipied_"+currentCharacter)));
			}
			else {
				return true;
			}
		}
		set {
			PlayerPrefs.SetString("isUtilsBootsEquipied_"+currentCharacter,Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static bool isUtilsShieldEquipied
	{
		get {
			if(PlayerPrefs.HasKey("isUtilsShieldEquipied_"+currentCharacter))
			{
				return Boolean.Parse(Decrypt(PlayerPrefs.GetString("isUtilsShieldEquipied_"+currentCharacter)));
			}
			else {
				return true;
			}
		}
		set {
			PlayerPrefs.SetString("isUtilsShieldEquipied_"+currentCharacter,Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	
	
	/// <summary>
	/// Defaults to true until something stores false.
	/// </summary>
	public static bool isFirstTimeInCharStore
	{
		get {
			if(PlayerPrefs.HasKey("isFirstTimeInCharStore"))
			{
				return Boolean.Parse(Decrypt(PlayerPrefs.GetString("isFirstTimeInCharStore")));
			}
			else {
				return true;
			}
		}
		set {
			PlayerPrefs.SetString("isFirstTimeInCharStore",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// The key is the mission's enum name alone, and an absent key means the mission is not
	/// achieved.
	/// </summary>
	public static bool getMission(MissionsController.MissionList mission)
	{
		string key = mission.ToString();
		
		if(PlayerPrefs.HasKey(key))
		{
			return Boolean.Parse(Decrypt(PlayerPrefs.GetString(key)));
		}
		else {
			return false;
		}
	}
	
	public static void setMission(MissionsController.MissionList mission, bool value)
	{
		PlayerPrefs.SetString(mission.ToString (),Encrypt(value.ToString()));
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Casts each index from 0 up to the number of MissionList values into a MissionList and counts
	/// those that getMission reports as achieved.
	/// </summary>
	public static int getAchievedMissionCount()
	{
		Array missions = Enum.GetValues(typeof(MissionsController.MissionList));
		
		int count=0;
		
		for(int i=0;i<missions.Length;i++)
		{
			if(getMission((MissionsController.MissionList)i))
				count++;
		}

		return count;
	}
	
	
	/// <summary>
	/// Walks the same indices from 0 upward and returns the first mission not yet achieved; returns
	/// NONE when the loop finds none.
	/// </summary>
	public static MissionsController.MissionList getNextMission()
	{
		Array missions = Enum.GetValues(typeof(MissionsController.MissionList));
		for(int i=0;i<missions.Length;i++)
		{
			if(!getMission((MissionsController.MissionList)i))
				return (MissionsController.MissionList)i;
		}
		return MissionsController.MissionList.NONE;
	}
	
	/// <summary>
	/// Returned as the decrypted text without parsing; string.Empty when the key is absent. The
	/// same holds for the other time and date strings below.
	/// </summary>
	public static string lastPromotionTime
	{
		get {
			if(PlayerPrefs.HasKey("lastPromotionTime"))
			{
				return Decrypt(PlayerPrefs.GetString("lastPromotionTime"));
			}
			else {
				return string.Empty;
			}
		}
		set {
			PlayerPrefs.SetString("lastPromotionTime",Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	public static string lastBoughtCharTime
	{
		get {
			if(PlayerPrefs.HasKey("lastBoughtCharTime"))
			{
				return Decrypt(PlayerPrefs.GetString("lastBoughtCharTime"));
			}
			else {
				return string.Empty;
			}
		}
		set {
			PlayerPrefs.SetString("lastBoughtCharTime",Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	public static string firstTimeLoginDate
	{
		get {
			if(PlayerPrefs.HasKey("firstTimeLoginDate"))
			{
				return Decrypt(PlayerPrefs.GetString("firstTimeLoginDate"));
			}
			else {
				return string.Empty;
			}
		}
		set {
			PlayerPrefs.SetString("firstTimeLoginDate",Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	
	//char collect stamp
	public static int numCollectedStamp
	{
		get {
			if(PlayerPrefs.HasKey("collectedStamp"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("collectedStamp")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("collectedStamp",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	public static string nextCollectStampTime
	{
		get {
			if(PlayerPrefs.HasKey("nextCollectStampTime"))
			{
				return Decrypt(PlayerPrefs.GetString("nextCollectStampTime"));
			}
			else {
				return string.Empty;
			}
		}
		set {
			PlayerPrefs.SetString("nextCollectStampTime",Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	
	public static int numKillsBySlideFail
	{
		get {
			if(PlayerPrefs.HasKey("numKillsBySlideFail"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("numKillsBySlideFail")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("numKillsBySlideFail",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	public static int numKillsByGap
	{
		get {
			if(PlayerPrefs.HasKey("numKillsByGap"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("numKillsByGap")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("numKillsByGap",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int numOfKillsByCrash
	{
		get {
			if(PlayerPrefs.HasKey("numOfKillsByCrash"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("numOfKillsByCrash")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("numOfKillsByCrash",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	
	/// <summary>
	/// Enum.Parse turns the decrypted name back into the enum and throws if the name is not a
	/// member. When the key is unset, the value comes from the scene setting's ownedChar and is not
	/// saved, so it follows that setting.
	/// </summary>
	public static PlayerController.playerCharacters currentCharacter
	{
		get {
			if(PlayerPrefs.HasKey("currentCharacter"))
			{
				return (PlayerController.playerCharacters)Enum.Parse(typeof(PlayerController.playerCharacters),Decrypt(PlayerPrefs.GetString("currentCharacter")));
			}
			else {
				return GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar;
			}
		}
		set {
			PlayerPrefs.SetString("currentCharacter",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	
	public static int numCharactersUnlocked
	{
		get {
			if(PlayerPrefs.HasKey("numCharactersUnlocked"))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("numCharactersUnlocked")));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("numCharactersUnlocked",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Reads the isCharacterBuyable_ key. In this class only setCharacterUnlocked writes it, always
	/// with the same value as the unlocked flag.
	/// </summary>
	public static bool isCharacterBuyable(PlayerController.playerCharacters character)
	{
		string key = character.ToString();
		
		if(PlayerPrefs.HasKey("isCharacterBuyable_"+key))
		{
			return Boolean.Parse(Decrypt(PlayerPrefs.GetString("isCharacterBuyable_"+key)));
		}
		else {
			return false;
		}
	}
	
	public static bool getCharacterUnlocked(PlayerController.playerCharacters character)
	{
		string key = character.ToString();
		
		if(PlayerPrefs.HasKey(key))
		{
			return Boolean.Parse(Decrypt(PlayerPrefs.GetString(key)));
		}
		else {
			return false;
		}
	}
	
	/// <summary>
	/// The counter changes only on a real change of state. For example, with a count of 2,
	/// unlocking a locked penguin gives 3, and unlocking it again leaves 3. Relocking a character
	/// that is not unlocked leaves the count as it is.
	/// </summary>
	public static void setCharacterUnlocked(PlayerController.playerCharacters character, bool value)
	{
		//increment number of Characters Unlocked
		if(value && !getCharacterUnlocked(character))
		{
			// The ++ goes through the property's getter and setter, so the new count is saved
			// here, before the flags below.
			numCharactersUnlocked ++;
		}
		else if(!value && getCharacterUnlocked(character))
		{
			numCharactersUnlocked --;
		}
		
		// Both flags get the same value, and a single Save stores them together.
		PlayerPrefs.SetString("isCharacterBuyable_"+character.ToString (),Encrypt(value.ToString()));
		PlayerPrefs.SetString(character.ToString (),Encrypt(value.ToString()));
		PlayerPrefs.Save();
	}
	
	//number of character used
	public static int numCharacterUsed
	{
		get {
			if(PlayerPrefs.HasKey("numCharacterUsedInGame_"+currentCharacter))
			{
				return Int32.Parse(Decrypt(PlayerPrefs.GetString("numCharacterUsedInGame_"+currentCharacter)));
			}
			else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString("numCharacterUsedInGame_"+currentCharacter,Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Reads the same per-character keys as utilsHelmet, utilsBoots and utilsShield, but for the
	/// given character instead of currentCharacter. Each level is 0 when its key is absent.
	/// </summary>
	public static CharactarData GetCharacterData(PlayerController.playerCharacters playerCharacter){
		
		return new CharactarData(){
			helmetLv = PlayerPrefs.HasKey("utilsHelmet_"+playerCharacter)?
				Int32.Parse(Decrypt(PlayerPrefs.GetString("utilsHelmet_"+playerCharacter)))
					:0,
			
			bootsLv = PlayerPrefs.HasKey("utilsBoots_"+playerCharacter)?
				Int32.Parse(Decrypt(PlayerPrefs.GetString("utilsBoots_"+playerCharacter)))
					:0,
			
			shieldLv = PlayerPrefs.HasKey("utilsShield_"+playerCharacter)?
				Int32.Parse(Decrypt(PlayerPrefs.GetString("utilsShield_"+playerCharacter)))
					:0
		};
	
	}
	
	/// <summary>
	/// Same key as numCharacterUsed, but for any character, with 0 when the key is absent.
	/// </summary>
	public static int GetNumCharacterUsed(PlayerController.playerCharacters playerCharacter){
		return PlayerPrefs.HasKey("numCharacterUsedInGame_"+playerCharacter)?
			Int32.Parse(Decrypt(PlayerPrefs.GetString("numCharacterUsedInGame_"+playerCharacter)))
					:0;
	}
	
	/// <summary>
	/// Builds one CharacterUsage each for lizard, panda and penguin, setting only playerCharacter,
	/// then orders them with CharacterUsage's own comparison.
	/// </summary>
	public static List<CharacterUsage> GetUseageCharList()
	{	
		List<CharacterUsage> charList = new List<CharacterUsage>();
		
		CharacterUsage [] charUsages = new CharacterUsage[3];
		for(int i=0; i < charUsages.Length; ++i) charUsages[i] = new CharacterUsage();
		
		charUsages[0].playerCharacter = PlayerController.playerCharacters.lizard;
		charUsages[1].playerCharacter = PlayerController.playerCharacters.panda;
		charUsages[2].playerCharacter = PlayerController.playerCharacters.penguin;
		
		for(int i=0; i < charUsages.Length; ++i)
		{
			charList.Add(charUsages[i]);
		}
		
		// List.Sort with no comparer throws InvalidOperationException if CharacterUsage has no
		// default comparison.
		charList.Sort();
		
		return charList;
	
	}
	
	public static string nextReviewTime
	{
		get {
			if(PlayerPrefs.HasKey("nextReviewTime"))
			{
				return Decrypt(PlayerPrefs.GetString("nextReviewTime"));
			}
			else {
				return string.Empty;
			}
		}
		set {
			PlayerPrefs.SetString("nextReviewTime",Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// The key includes the current app config version, so each new version starts out not reviewed
	/// (false).
	/// </summary>
	public static bool isReviewed
	{
		get {
			if(PlayerPrefs.HasKey("isReviewed_"+AppConfigController.GetCurrentAppConfig().version))
			{
				return Boolean.Parse(Decrypt(PlayerPrefs.GetString("isReviewed_"+AppConfigController.GetCurrentAppConfig().version)));
			}
			else {
				return false;
			}
		}
		set {
			PlayerPrefs.SetString("isReviewed_"+AppConfigController.GetCurrentAppConfig().version,Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// A new TEA is made on each call. Encrypt and Decrypt both pass _key, and every stored value
	/// relies on that shared key to read back.
	/// </summary>
	private static string Encrypt(string data)
	{
		TEA tea = new TEA();
		return tea.Encrypt(data,_key);
	}
	
	private static string Decrypt(string data)
	{
		TEA tea = new TEA();
		return tea.Decrypt(data,_key);
	}
	
	/// <summary>
	/// Defaults to false when the key has never been written.
	/// </summary>
	public static bool lastTimeHaveSentAchievement
	{
		get {
			if(PlayerPrefs.HasKey("lastTimeHaveSentAchievement"))
			{
				return Boolean.Parse(Decrypt(PlayerPrefs.GetString("lastTimeHaveSentAchievement")));
			}
			else {
				return false;
			}
		}
		set {
			PlayerPrefs.SetString("lastTimeHaveSentAchievement",Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	
}
