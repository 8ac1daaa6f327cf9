/*
 * Manages one collectable coin tied to a road cell. When the player raises a state-change event on
 * that cell, it tests distance to a few points along the player. A magnet pulls the coin in, and
 * once within range the coin hides itself and its shadow, restores its local position and raises
 * CoinEvent with its value. The broadcast from CoinsController also restores the local position
 * when a coin set is reused.
 */
using UnityEngine;

public class CoinController : MonoBehaviour 
{
	public static CoinEventHandler CoinEvent;
	public delegate void CoinEventHandler(CoinValue coinValue, Vector3 worldPos);
	
	#region INSPECTOR
	public CoinValue coinValue;
	public GameObject shadow;
	#endregion
	
	#region INTERNAL 
	private RoadCell _belongedTo;
	private Vector3 _originalPos;
	#endregion
	
	#region CORE
	// Use this for initialization
	void Start () {
		// Each coin starts at a random yaw, so the spin in Update is not in step across coins.
		transform.rotation = Quaternion.Euler(0,Random.Range(0f, 360f),0);
		_originalPos = transform.localPosition;
		PlayerController.PlayerEvent += playerEvent;
		CoinsController.CoinControllerEvent += CoinControllerEvent;
	}
	
	void OnDestroy () {
		PlayerController.PlayerEvent -= playerEvent;
		CoinsController.CoinControllerEvent -= CoinControllerEvent;
	}
	
	// Update is called once per frame
	void Update () {
		if(renderer.isVisible)
			transform.RotateAround(Vector3.up,Time.deltaTime*5);
	}
	
	public void init(RoadCell cell)
	{
		_belongedTo = cell;
	}
	
	public void CoinControllerEvent()
	{
		transform.localPosition = _originalPos;
	}
	#endregion
	
	#region EVENTS
	public void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		if(player.currentCell == _belongedTo && eventType == PlayerController.playerEventType.stateChange)
		{
			if(renderer.enabled == true)
			{
					
				if(shadow && shadow.active == false)
				{
					shadow.active = true;
				}
				// The distance is compared with a squared distance, so these settings act as
				// squared radii. The magnet value is doubled, and boosting widens the normal one
				// by 16%.
				float collectDistance = player.magnetActive ? player.gameController.globalSettings.coinMagnetCollectDistance : player.gameController.globalSettings.coinCollectDistance;
				if(player.magnetActive)
				{
					collectDistance *= 2;	
				}
				else if(player.isBoosting)
				{
					collectDistance *= 1.16f;	
				}
				Vector3 pos;
				float sqrDistance;
				float dis = 0;
				// Runs for i = 1, 2 and 3, testing points 0, 0.5 and 0.5 units behind the player's
				// root along its forward axis.
				for(int i=1; i<4; i++)
				{
					if(i == 0)
					{
						dis = -0.3f;	
					}
					else if(i == 1)
					{
						dis = 0.0f;	
					}
					else if(i == 2)
					{
						dis = 0.5f;	
					}
					pos = player.rootTransform.position - player.transform.forward*dis;
					sqrDistance = Vector3.SqrMagnitude(transform.position - pos);
					
					// Under a magnet, a coin within squared distance 8 (about 2.83 units) slides
					// toward the root each frame, even before it is collected.
					if(player.magnetActive && sqrDistance < 8)
					{
						transform.position = Vector3.Slerp(transform.position,player.rootTransform.position ,Time.deltaTime * 18);	
					}				
					if(sqrDistance < collectDistance)
					{	
						renderer.enabled=false;
						if(shadow && shadow.active == true)
						{
							shadow.active = false;
						}
						transform.localPosition = _originalPos;
						if(CoinEvent != null)
						{
							CoinEvent(coinValue,transform.position);
						}
							
						// Stops after the first hit, so a coin raises CoinEvent at most once per
						// event. The hidden renderer then blocks any repeat.
						break;
					}
				}
			
			}							
		}
	}
	#endregion
	
	public enum CoinValue
	{
		One, Two, Three
	}
}
