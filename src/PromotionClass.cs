/*
 * Serializable containers for promotion data. PromotionClass groups lists of PromotionInfo by
 * category, and each PromotionInfo holds the identifiers, description, thumbnail name, discount
 * and button type of one promotion.
 */
using System;

using UnityEngine;
using System.Collections.Generic;

/**
 * Promotion class data structure.
 */
[System.Serializable]
public class PromotionClass
{
    /// <summary>
    /// Being serializable lets these lists be edited and saved in the inspector of a component that
    /// holds a PromotionClass.
    /// </summary>
    public List<PromotionInfo> charPromotionInfo;
    public List<PromotionInfo> charUpgradePromotionInfo;
    public List<PromotionInfo> storePromotionInfo;
    public List<PromotionInfo> iapPromotionInfo;
    public List<PromotionInfo> consumablePromotionInfo;
}

/**
 * Promotion info data structure.
 */
[System.Serializable]
public class PromotionInfo
{
    public PlayerController.playerCharacters playerCharacters;
    public UpgradeBtnController.UtilityType upgardUtilityType;
    public int iapPackageNum;
    public StoreUtil.UtilityType storeUtilityType;
    public PowerupsController.PowerupType powerUpType;
    public string desc;
    public string thumbNailName;
    public float discount;
    public PromotionBtnType promotionBtnType;
}
