/*
 * Tutorial "next" button: advances the shop's tutorial one page and plays its click sound at the
 * saved sound volume.
 */
using UnityEngine;

public class CharacterStoreTutorBtn : MonoBehaviour 
{
	public CharacterShopController characterShopController;

	public AudioClip audioClip;
	
	private void OnEnable()
	{
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
	}
	
	private void OnClick()
	{
		characterShopController.clickedTutorNextPage();
		
		audio.clip = audioClip;
		if (audio.clip != null)
		{
			audio.Stop();
			audio.Play();
		}
	}
}
