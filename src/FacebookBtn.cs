/*
 * On click, plays its clip at the stored sound volume, then starts leaderboard login with the
 * GetScore follow-up action.
 */
using UnityEngine;

public class FacebookBtn : MonoBehaviour {
	
	public AudioClip audioActivate;
	
	void OnEnable(){
		gameObject.audio.volume = PlayerData.settingsSoundVolume;	
		audio.clip = audioActivate;
	}
	
	void OnClick(){
		if(audio.clip != null) audio.Play();
		FlurryController.LogEvent("@ Login Facebook From Facebook Ranking List");
		FBLeaderboardController.GetInstance().init(FBLeaderboardController.AfterTokenFetchAction.GetScore);
	}
}
