/// <summary>
/// The custom boss tab 0, then the item categories (BossesPanel's tab i holds category i, tab 0
/// needing no custom boss; MagicWandTipScript rolls 1 to 9 and rerolls Beard, Eye, Mouth and Nose).
/// </summary>
public enum BossCustomizationCategory
{
	NewBoss,
	Beard,
	Clothes,
	Eye,
	Glasses,
	Hair,
	Hat,
	Mouth,
	Nose,
	Shoe,
	Skin
}
