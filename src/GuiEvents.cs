/*
 * Attached to a clickable GUI element, this plays an optional click sound at the saved sound
 * volume, then forwards its configured event type to the scene's GameController, which it looks up
 * once at start.
 */
using UnityEngine;
using ES2Types;


public class GuiEvents : MonoBehaviour
{
	public enum GuiEventType {
		TapToStart,
		Pause,
		Resume,
		MainMenu,
		Options,
		Mission,
		Store,
		GameOver,
		Stats,
		PostScoreFB,
		IAP,
		CharacterStore,
		LeaderBoard,
		Facebook,
		ToPreviousState,
		Restart,
		DailyBonus,
		CharStoreToStart,
		BackMenuFromCharacterStore,
		BackMenuFromGameOver,
		Privacy,
		Continue,
		MissionReport,
	}
	
	
	private GameController _gameController;
	
	public GuiEventType guiEventType;
	public AudioClip audioClip;
	
	
	void Start()
	{
		_gameController = (GameController) FindObjectOfType(typeof(GameController));
	}
	
	
	void OnClick()
	{
		
		// If no GameController was found, a click does nothing, not even the sound.
		if (_gameController != null)
		{
			// Mission clicks are dropped while the Google game service reports an authenticated
			// player.
			if( guiEventType == GuiEventType.Mission) {
				if( GoogleGameController.GetInstance().isAuthenticated() )
					return ;
			}
		
			// Get the sound effect volume from the settings and save it back into the
			// audio components of the button.
			gameObject.audio.volume = PlayerData.settingsSoundVolume;
			audio.clip = audioClip;
			if (audio.clip != null)
			{
				audio.Play();
			}
			
			_gameController.guiEvent(guiEventType);
		}
	}
}
