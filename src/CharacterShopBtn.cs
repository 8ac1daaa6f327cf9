/*
 * Handles a character-shop button press by playing the clip set up in OnEnable at the saved sound
 * volume, logging an analytics event, and telling the shop controller to close the shop or step to
 * the next or previous character.
 */
using UnityEngine;

public class CharacterShopBtn : MonoBehaviour {

  public enum CharacterShopBtnType { Back = 0, Next = 1, Previous = 2 };
  public CharacterShopController characterShopController;
  public CharacterShopBtnType characterShopBtnType;
  
  public AudioClip audioActivate;

  void OnEnable()
  {
    // Volume and clip are reapplied on every enable, so a sound-volume change takes effect the
    // next time the button is shown.
    gameObject.audio.volume = PlayerData.settingsSoundVolume;
    gameObject.audio.clip = audioActivate;
  }
  
  void OnClick()
  {
    if(audio.clip != null)
    {
      audio.Play();
    }
    
    switch(characterShopBtnType)
    {
      case CharacterShopBtnType.Back:
      {
        FlurryController.LogEvent("@ Char Store Back Page Btn");
        characterShopController.enableShop(false);
        break;
      }
      case CharacterShopBtnType.Next:
      {
        FlurryController.LogEvent("@ Char Store Next Page Btn");
        characterShopController.switchToNextCharacter();
        break;
      }
      case CharacterShopBtnType.Previous:
      {
        FlurryController.LogEvent("@ Char Store Previous Page Btn");
        characterShopController.switchToPreviousCharacter();
        break;
      }
    }
  }
}
