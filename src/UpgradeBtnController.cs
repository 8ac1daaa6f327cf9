using UnityEngine;
using System;

/// <summary>
/// The upgrade button of one gear piece in the character store. It shows the piece's level and
/// next price for the current character, buys the next level with coins, and its equip toggle
/// (UpgradeEquipBtn) puts the piece on or takes it off.
/// </summary>
public class UpgradeBtnController : MonoBehaviour
{
	public enum UtilityType
	{
		Helmet,
		Boots,
		Shield
	}
	
	public static event Action<UtilityType> OnUtilUpgraded;
	public static event Action<UtilityType, bool> OnUtilEquiped;
	
	public GameController gameController;
	public UtilityType utilityType;
	// The price of each level: prices[0] buys level 1.
	public int[] prices;
	public int maxLevel;
	
	public UILabel uiLabel_level;
	public UILabel uiLabel_price;
	public UILabel uiLabel_equip;
	
	public void initUpgradeBtn()
	{
		int level = getLevel();
		uiLabel_level.text = level.ToString() + "/" + maxLevel.ToString();
		uiLabel_price.text = level < maxLevel ? prices[level].ToString("#,##0") : "MAX";
		uiLabel_equip.text = isEquiped() ? "On" : "Off";
	}
	
	private void OnClick()
	{
		int level = getLevel();
		if (level >= maxLevel) return;
		
		if (prices[level] > PlayerData.availableCoins)
		{
			gameController.showNotEnoughCoinsDialog();
			return;
		}
		
		PlayerData.availableCoins -= prices[level];
		setLevel(level + 1);
		if (OnUtilUpgraded != null)
		{
			OnUtilUpgraded(utilityType);
		}
		initUpgradeBtn();
	}
	
	/// <summary>
	/// The equip toggle's tap: the store writes the flipped flag and shows or hides the piece. A
	/// piece not bought yet has nothing to put on.
	/// </summary>
	public void toggleEquip()
	{
		if (getLevel() == 0) return;
		
		if (OnUtilEquiped != null)
		{
			OnUtilEquiped(utilityType, !isEquiped());
		}
		initUpgradeBtn();
	}
	
	private int getLevel()
	{
		switch (utilityType)
		{
		case UtilityType.Helmet: return PlayerData.utilsHelmet;
		case UtilityType.Boots: return PlayerData.utilsBoots;
		default: return PlayerData.utilsShield;
		}
	}
	
	private void setLevel(int level)
	{
		switch (utilityType)
		{
		case UtilityType.Helmet: PlayerData.utilsHelmet = level; break;
		case UtilityType.Boots: PlayerData.utilsBoots = level; break;
		case UtilityType.Shield: PlayerData.utilsShield = level; break;
		}
	}
	
	private bool isEquiped()
	{
		switch (utilityType)
		{
		case UtilityType.Helmet: return PlayerData.isUtilsHelmetEquipied;
		case UtilityType.Boots: return PlayerData.isUtilsBootsEquipied;
		default: return PlayerData.isUtilsShieldEquipied;
		}
	}
}
