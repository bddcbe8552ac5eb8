/// <summary>
/// The custom boss tab 0 (BossesPanel's tab i holds category i, and returning to the tab of
/// category 0 bakes the edited look), then the item categories, those MagicWandTipScript may draw
/// (1 to 9, rerolling Beard, Eye and Mouth) first, Nose last.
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
	Shoe,
	Skin,
	Nose
}
