/*
 * Controls one placed powerup object. It spins while its type is active in the scene's
 * PowerupsController. When the player changes state within half a unit of it, it clears the cell's
 * powerup, reports the collection and plays the collect sound. Start finds the controller once and
 * subscribes to the static player and volume events, and OnDestroy unsubscribes so a destroyed
 * object is not called.
 */
using System;

using UnityEngine;

public class PowerupController : MonoBehaviour {
	
	public PowerupsController.PowerupType powerupType;
	public AudioClip audioCollectBonus;
	
	PowerupsController _powerupsController;
	
	void Start ()
	{
		// Starts at a random yaw between 0 and 360 degrees.
		transform.rotation = Quaternion.Euler(0,UnityEngine.Random.Range(0f,360f),0);
		// Static event subscriptions, removed in OnDestroy.
		PlayerController.PlayerEvent += playerEvent;
		PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;
		_powerupsController = (PowerupsController) FindObjectOfType(typeof(PowerupsController));
		audio.volume = PlayerData.settingsSoundVolume;
	}
	
	void OnDestroy ()
	{
		PlayerController.PlayerEvent -= playerEvent;
		PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
	}
	
	void onSoundVolumeChanged(float v)
	{
		audio.volume = v;
	}
	
	void Update ()
	{
		if(_powerupsController != null)
		{
			if(_powerupsController.isActive(powerupType) == true)
			{
				transform.RotateAround(Vector3.up,Time.deltaTime * 5f);
			}
		}
	}
	
	public void playerEvent(PlayerController.playerEventType eventType,PlayerController player)
	{
		if(_powerupsController == null)
		{
			return;
		}
		
		// Collection is only tested on player state changes, not every frame, so a player who
		// passes within 0.5 units without changing state does not collect it.
		if(eventType == PlayerController.playerEventType.stateChange)
		{
			if(_powerupsController.isActive(powerupType) == true)
			{
				Vector3 playerPos = player.transform.position;
				
				if(Vector3.Distance(transform.position,playerPos) < .5f)
				{					
					// Collected powerup; its cell no longer holds it, so releasing the cell later
					// leaves the type free to be placed elsewhere.
					player.currentCell.powerupType = PowerupsController.PowerupType.NONE;
					// The cell is cleared before reporting, so the type is no longer tied to that
					// cell once it is reset.
					_powerupsController.powerupCollected(powerupType);
					
					if(audioCollectBonus != null && audio != null)
					{
						audio.clip = audioCollectBonus;
						audio.Play();
					}
				}
			}
		}
	}
}
