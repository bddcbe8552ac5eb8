/// <summary>
/// Item categories 0 to 9 (MagicWandTipScript rolls 1 to 9 and rerolls Beard, Eye, Mouth and Nose),
/// then the custom boss tab.
/// </summary>
public enum BossCustomizationCategory
{
	Beard,
	Clothes,
	Eye,
	Glasses,
	Hair,
	Hat,
	Mouth,
	Nose,
	Shoe,
	Skin,
	NewBoss
}
