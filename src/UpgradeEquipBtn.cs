using UnityEngine;

/// <summary>
/// The equip toggle beside a gear piece's upgrade button: a tap puts the piece on or takes it off.
/// </summary>
public class UpgradeEquipBtn : MonoBehaviour
{
	public UpgradeBtnController upgradeBtnController;
	
	private void OnClick()
	{
		upgradeBtnController.toggleEquip();
	}
}
