using UnityEngine;
using System;

/// <summary>
/// The upgrade button of one gear piece in the character store.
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
	
	public void initUpgradeBtn()
	{
	}
}
