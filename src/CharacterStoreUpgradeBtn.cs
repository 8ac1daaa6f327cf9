/*
 * Toggles the store's upgrade panel when clicked. When canClick is false, which the shop sets for
 * locked characters, it plays an error sound and does nothing else.
 */
using UnityEngine;

public class CharacterStoreUpgradeBtn : MonoBehaviour 
{
	public CharacterShopController characterShopController;
	
	public UIButtonTween uiBtnTween_DisplayUpgrade;
	public UIButtonTween uiBtnTween_HideUpgrade;

	public bool canClick;

	public AudioClip audioActivate;
	public AudioClip audioError;
	
	private void Start()
	{
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
	}
	
	private void OnClick()
	{	
		// The sound plays before the canClick check, so a blocked click still gives audible
		// feedback.
		gameObject.audio.clip = canClick ? audioActivate : audioError;
		gameObject.audio.Play();
		
		if (!canClick) return;
		
		FlurryController.LogEvent("@ Char Store Toggle Upgrade Panel");
		characterShopController.toggleUpgradePanel();
	}
}
