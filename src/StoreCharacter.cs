/*
 * Purchase button for the character the shop is viewing. The shop sets the character through
 * updatePriceBtn, which hides the button for unlocked characters and otherwise shows the formatted
 * price. A click compares the price with PlayerData coins: if the player is short, it raises
 * OnPurchasedCharNotEnoughCoins and logs an event. Otherwise it deducts the coins, unlocks the
 * character, refreshes itself and raises OnPurchasedChar, which the shop handles.
 */
using UnityEngine;
using System;

public class StoreCharacter : MonoBehaviour
{
	/// <summary>
	/// Static events, so every subscriber receives them whichever instance raises them.
	/// </summary>
	public static event Action OnPurchasedChar;
	public static event Action OnPurchasedCharNotEnoughCoins;
	
	public PlayerController.playerCharacters character;	
	public UILabel costLabel;
	
	public AudioClip audioChing;
	public AudioClip audioActivate;
	
	private void Start()
	{
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
	}
	
	private void OnClick()
	{
		purchaseCharacter();
	}
	
	private void purchaseCharacter()
	{
		int coins = PlayerData.availableCoins;
		int requiredCoins = getRequiredCoinsForPurchase();
		
		// Equal coins are enough: 500 coins buy a 500-coin character and leave 0.
		if (requiredCoins > coins)
		{
			Debug.Log("Not enough money");
			if (OnPurchasedCharNotEnoughCoins != null)
			{
				OnPurchasedCharNotEnoughCoins();
			}
			FlurryController.LogEvent("Not Enough Coins", "From Character Store Buy Char", character.ToString());
			return;
		}
		
		PlayerData.availableCoins -= requiredCoins;
		PlayerData.setCharacterUnlocked(character, true);
		FlurryController.LogEvent("Character Purchase", "Type", character.ToString());
		// The character is now unlocked, so this call deactivates the button's own object.
		updatePriceBtn(character);
		
		if (OnPurchasedChar != null)
		{
			OnPurchasedChar();
		}
	}
	
	private int getRequiredCoinsForPurchase()
	{
		// Returns 0 for unlocked characters, which makes a repeat purchase free, and for any type
		// outside the six listed. Other types get their price from GameCharSceneSetting.
		if (PlayerData.getCharacterUnlocked(character))
		{
			return 0;
		}
		
		if (character == PlayerController.playerCharacters.hamster)
		{
			return GameCharSceneSetting.GetGameCharSceneSetting().getCharPricing(PlayerController.playerCharacters.hamster);
		}
		else if (character == PlayerController.playerCharacters.lizard)
		{
			return GameCharSceneSetting.GetGameCharSceneSetting().getCharPricing(PlayerController.playerCharacters.lizard);
		}
		else if (character == PlayerController.playerCharacters.panda)
		{
			return GameCharSceneSetting.GetGameCharSceneSetting().getCharPricing(PlayerController.playerCharacters.panda);
		}		
		else if (character == PlayerController.playerCharacters.rabbit)
		{
			return GameCharSceneSetting.GetGameCharSceneSetting().getCharPricing(PlayerController.playerCharacters.rabbit);
		}
		else if (character == PlayerController.playerCharacters.penguin_xmas)
		{
			return GameCharSceneSetting.GetGameCharSceneSetting().getCharPricing(PlayerController.playerCharacters.penguin_xmas);
		}
		else if (character == PlayerController.playerCharacters.penguin)
		{
			return GameCharSceneSetting.GetGameCharSceneSetting().getCharPricing(PlayerController.playerCharacters.penguin);
		}		
		
		return 0;
	}
	
	public void updatePriceBtn(PlayerController.playerCharacters pc)
	{
		// Stores pc so the next click buys this character.
		character = pc;
		if (PlayerData.getCharacterUnlocked(character))
		{
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			gameObject.SetActiveRecursively(true);
			costLabel.text = getRequiredCoinsForPurchase().ToString("#,##0");
		}
	}
}
