/*
 * Keeps one instance of each of five powerup prefabs, with a flag per type that says whether that
 * instance is on the road. attachPowerupToCell may place a random unlocked, inactive type above a
 * free normal cell and records the type on that cell. placePowerup moves the instance there and
 * sets the flag, while resetPowerup parks it at height 1000 and clears the flag. powerupCollected
 * is called by the placed object on pickup; it resets the type and then raises the static
 * PowerupEvent.
 */
using System;

using UnityEngine;

public class PowerupsController : MonoBehaviour {

	/// <summary>
	/// Values follow declaration order from Boost = 0, so NONE is 5 and ShortInvisible is 6. The
	/// random draw in attachPowerupToCell relies on the first four values.
	/// </summary>
	public enum PowerupType
	{
		Boost = 0,
		Invisible,
		Magnet,
		MegaCoin,
		CoinValue,
		NONE,
		ShortInvisible
	}
	public delegate void PowerupEventHandler(PowerupType powerupType);
	
	/// <summary>
	/// Static, so every subscriber hears each collected type. It is null when there are no
	/// subscribers, hence the check before invoking it.
	/// </summary>
	public static PowerupEventHandler PowerupEvent;
	
	public GameController gameController;
	
	public GameObject prefabBoost = null;
	public GameObject prefabCoinValue = null;
	public GameObject prefabInvisibilty = null;
	public GameObject prefabMagnet = null;
	public GameObject prefabMegaCoin = null;
	
	GameObject _instanceBoost = null;
	GameObject _instanceCoinValue = null;
	GameObject _instanceInvisibilty = null;
	GameObject _instanceMagnet = null;
	GameObject _instanceMegaCoin = null;
	
	bool _inUse_Boost = false;
	bool _inUse_CoinValue = false;
	bool _inUse_Invisibility = false;
	bool _inUse_Magnet = false;	
	bool _inUse_MegaCoin = false;	
	
	/// <summary>
	/// Each instance is created once and appears at its prefab's position until it is placed or
	/// reset. An unassigned prefab leaves its instance null, and every later place or reset of that
	/// type then does nothing.
	/// </summary>
	void Start ()
	{				
		if(prefabBoost != null)
		{
			_instanceBoost = Instantiate(prefabBoost) as GameObject;
			wakeMaterials(_instanceBoost);
		}
		
		if(prefabCoinValue != null)
		{
			_instanceCoinValue = Instantiate(prefabCoinValue) as GameObject;
			wakeMaterials(_instanceCoinValue);
		}
		
		if(prefabInvisibilty != null)
		{
			_instanceInvisibilty = Instantiate(prefabInvisibilty) as GameObject;
			wakeMaterials(_instanceInvisibilty);
		}
		
		if(prefabMagnet != null)
		{
			_instanceMagnet = Instantiate(prefabMagnet) as GameObject;
			wakeMaterials(_instanceMagnet);
		}
		
		if(prefabMegaCoin != null)
		{
			_instanceMegaCoin = Instantiate(prefabMegaCoin) as GameObject;
			wakeMaterials(_instanceMegaCoin);
		}
	}
	
	void Update ()
	{

	}
	
	public void attachPowerupToCell(RoadCell cell)
	{
		// The integer overload excludes the upper bound, so t is Boost, Invisible, Magnet or
		// MegaCoin.
		PowerupType t = (PowerupType) UnityEngine.Random.Range(0,4);
		// A type already on the road is skipped because each type has only one instance. The cell
		// must be normal, and the player must own at least one of that powerup.
		if(isActive(t) == false && cell.type == RoadCell.type_Normal && isUnlocked(t) == true)
		{
			// Select a random powerup
			if(UnityEngine.Random.Range(0f,1f) <= gameController.globalSettings.powerupAppearChance)
			{
				// Never assign Coin Values
				if(t != PowerupType.CoinValue)
				{
					if(cell.coinObject == null && cell.bombObject == null)
					{
						// Place powerup
						placePowerup(t, cell.mesh.transform.position + (Vector3.up * PlayerController.runHeight));
						// Recorded so that the collecting PowerupController can clear it from the
						// cell.
						cell.powerupType = t;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Resets before raising the event, so listeners already see the type as inactive and free to
	/// be placed again.
	/// </summary>
	public void powerupCollected(PowerupType pT)
	{
		FlurryController.LogEvent("Power Up Collected","Type",pT.ToString());
		
		resetPowerup(pT);
		
		if(PowerupEvent != null)
		{
			PowerupEvent(pT);
		}
	}
	
	/// <summary>
	/// Any type outside the five, such as NONE or ShortInvisible, reports true and so is treated as
	/// already in use.
	/// </summary>
	public bool isActive(PowerupType pT)
	{
		if(pT == PowerupType.Boost)
		{
			return _inUse_Boost;
		}
		else if(pT == PowerupType.CoinValue)
		{
			return _inUse_CoinValue;
		}
		else if(pT == PowerupType.Invisible)
		{
			return _inUse_Invisibility;
		}
		else if(pT == PowerupType.Magnet)
		{
			return _inUse_Magnet;
		}
		else if(pT == PowerupType.MegaCoin)
		{
			return _inUse_MegaCoin;
		}
		else
		{
			// default
			return true;
		}
	}
	
	public void reset()
	{
		resetPowerup(PowerupType.Boost);
		resetPowerup(PowerupType.CoinValue);
		resetPowerup(PowerupType.Invisible);
		resetPowerup(PowerupType.Magnet);	
		resetPowerup(PowerupType.MegaCoin);	
	}
	
	/// <summary>
	/// Parks the instance at y = 1000, away from the road, instead of destroying it. Types that
	/// have no instance, or fall outside the five, are left unchanged.
	/// </summary>
	public void resetPowerup(PowerupType pT)
	{
		switch(pT)
		{
		case PowerupType.Boost:
			if(_instanceBoost != null)
			{
				_inUse_Boost = false;
				_instanceBoost.transform.position = new Vector3(0,1000,0);
			}
			break;
		case PowerupType.CoinValue:
			if(_instanceCoinValue != null)
			{
				_inUse_CoinValue = false;
				_instanceCoinValue.transform.position = new Vector3(0,1000,0);
			}
			break;
		case PowerupType.Invisible:
			if(_instanceInvisibilty != null)
			{
				_inUse_Invisibility = false;
				_instanceInvisibilty.transform.position = new Vector3(0,1000,0);
			}
			break;
		case PowerupType.Magnet:
			if(_instanceMagnet != null)
			{
				_inUse_Magnet = false;
				_instanceMagnet.transform.position = new Vector3(0,1000,0);
			}
			break;
		case PowerupType.MegaCoin:
			if(_instanceMegaCoin != null)
			{
				_inUse_MegaCoin = false;
				_instanceMegaCoin.transform.position = new Vector3(0,1000,0);
			}
			break;
		}
	}
	
	/// <summary>
	/// Counterpart of resetPowerup: flags the type as in use and moves its instance to pos. A type
	/// whose instance was never created keeps its flag false.
	/// </summary>
	public void placePowerup(PowerupType pT, Vector3 pos)
	{
		switch(pT)
		{
		case PowerupType.Boost:
			if(_instanceBoost != null)
			{
				_inUse_Boost = true;
				_instanceBoost.transform.position = pos;
			}
			break;
		case PowerupType.CoinValue:
			if(_instanceCoinValue != null)
			{
				_inUse_CoinValue = true;
				_instanceCoinValue.transform.position = pos;
			}
			break;
		case PowerupType.Invisible:
			if(_instanceInvisibilty != null)
			{
				_inUse_Invisibility = true;
				_instanceInvisibilty.transform.position = pos;
			}
			break;
		case PowerupType.Magnet:
			if(_instanceMagnet != null)
			{
				_inUse_Magnet = true;
				_instanceMagnet.transform.position = pos;
			}
			break;
		case PowerupType.MegaCoin:
			if(_instanceMegaCoin != null)
			{
				_inUse_MegaCoin = true;
				_instanceMegaCoin.transform.position = pos;
			}
			break;
		}
	}
	
	/// <summary>
	/// Recursively visits the object and every descendant, reading the main texture and its name
	/// from each shared material of each renderer.
	/// </summary>
	void wakeMaterials(GameObject obj)
	{
        if (obj.renderer != null)
        {
            foreach (Material mat in obj.renderer.sharedMaterials)
            {
                 if (mat.mainTexture != null)
                 {
                     Texture test = mat.mainTexture;
                     if (test.name == string.Empty)
                     {
                         // Wake up texture loader, make it load first texture always
                    }
                 }
            }
        }
    	
    	// Loop through child objects
    	foreach (Transform child in obj.transform)
    	     wakeMaterials(child.gameObject);
	}
	
	/// <summary>
	/// True only when PlayerData holds a positive count for that type; NONE and ShortInvisible
	/// always return false.
	/// </summary>
	bool isUnlocked(PowerupType pT)
	{
		if(pT == PowerupType.Boost && PlayerData.powerupBoost > 0)
		{
			return true;
		}
		else if(pT == PowerupType.CoinValue && PlayerData.powerupCoinValues > 0)
		{
			return true;
		}
		else if(pT == PowerupType.Invisible && PlayerData.powerupInvisibility > 0)
		{
			return true;
		}
		else if(pT == PowerupType.Magnet && PlayerData.powerupMagnet > 0)
		{
			return true;
		}
		else if(pT == PowerupType.MegaCoin && PlayerData.powerupMegaCoin > 0)
		{
			return true;
		}
		
		return false;
	}
}
