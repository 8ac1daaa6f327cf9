/*
 * Bomb prop that spins while visible and kills a player who comes close. It listens to
 * PlayerController.PlayerEvent from Start until OnDestroy and checks distance only on state-change
 * events.
 */
using UnityEngine;

public class BombController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.rotation = Quaternion.Euler(0,UnityEngine.Random.Range(0f,360f),0);
		PlayerController.PlayerEvent += playerEvent;
		
		audio.volume = PlayerData.settingsSoundVolume;
	}
	
	void OnDestroy () {
		PlayerController.PlayerEvent -= playerEvent;
	}
	
	// Update is called once per frame
	void Update () {
		if(renderer.isVisible)
			transform.RotateAround(Vector3.up,Time.deltaTime*5);
	}
	
	public void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		
		if (eventType == PlayerController.playerEventType.stateChange) {
			if(renderer.enabled)
			{
				Vector3 posB = player.transform.position;
				// A player within 0.25 units who is neither invisible nor boosting triggers the
				// sound, hides the bomb and is killed. The disabled renderer stops the same bomb
				// from firing again.
				if(Vector3.Distance(transform.position,posB)<0.25f)
				{
					if(player.isInvisible || player.isBoosting)
						return;
					audio.Play();
					renderer.enabled = false;
					player.killPlayer(PlayerController.playerCollisionResult.hitBomb);
				}
			}
		}
	}
	
}
