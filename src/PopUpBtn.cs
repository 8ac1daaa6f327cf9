/*
 * On click, plays the assigned activation clip at the saved sound volume, logs a close event and
 * closes the pop-up.
 */
using UnityEngine;

public class PopUpBtn : MonoBehaviour {

	public AudioClip audioActivate = null;
	
	void OnEnable()
	{
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
		gameObject.audio.clip = audioActivate;
	}
	
	void OnClick()
	{
		if(audio.clip != null)
		{
			audio.Play();
		}
		
		FlurryController.LogEvent("@ Close Pop Up");
		
		GameController.ClosePopUp();
	}
	
}
