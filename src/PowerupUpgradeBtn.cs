using UnityEngine;

/// <summary>
/// The Store's button of one power-up, in the shape of UpgradeBtnController's gear upgrade: it
/// shows the power-up's level and the next level's price, and buys that level with coins.
/// </summary>
public class PowerupUpgradeBtn : MonoBehaviour
{
	public GameController gameController;
	public PowerupsController.PowerupType powerupType;
	// The price of each level: prices[0] buys level 1.
	public int[] prices;
	public int maxLevel;
	
	public UILabel uiLabel_level;
	public UILabel uiLabel_price;
	
	private void OnEnable()
	{
		initUpgradeBtn();
	}
	
	public void initUpgradeBtn()
	{
		int level = getLevel();
		uiLabel_level.text = level.ToString() + "/" + maxLevel.ToString();
		uiLabel_price.text = level < maxLevel ? prices[level].ToString("#,##0") : "MAX";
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
		gameController.onPowerupUpgraded();
		initUpgradeBtn();
	}
	
	private int getLevel()
	{
		switch (powerupType)
		{
		case PowerupsController.PowerupType.Boost: return PlayerData.powerupBoost;
		case PowerupsController.PowerupType.Invisible: return PlayerData.powerupInvisibility;
		case PowerupsController.PowerupType.Magnet: return PlayerData.powerupMagnet;
		case PowerupsController.PowerupType.MegaCoin: return PlayerData.powerupMegaCoin;
		default: return PlayerData.powerupCoinValues;
		}
	}
	
	private void setLevel(int level)
	{
		switch (powerupType)
		{
		case PowerupsController.PowerupType.Boost: PlayerData.powerupBoost = level; break;
		case PowerupsController.PowerupType.Invisible: PlayerData.powerupInvisibility = level; break;
		case PowerupsController.PowerupType.Magnet: PlayerData.powerupMagnet = level; break;
		case PowerupsController.PowerupType.MegaCoin: PlayerData.powerupMegaCoin = level; break;
		case PowerupsController.PowerupType.CoinValue: PlayerData.powerupCoinValues = level; break;
		}
	}
}
