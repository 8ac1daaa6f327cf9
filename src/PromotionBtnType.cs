/// <summary>
/// Lists five kinds of promotion button, from Character to Consumable.
/// </summary>
public enum PromotionBtnType
{
	Character,
	CharacterUpgrade,
	Store,
	IAP,
	Consumable
}
