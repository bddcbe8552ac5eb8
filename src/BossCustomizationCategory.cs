/// <summary>
/// The custom boss tab is 0 (BossesPanel bakes the edited look when returning to the tab of
/// category 0); the item categories follow, those MagicWandTipScript may draw (1 to 9, rerolling
/// Beard, Eye and Mouth) first, Nose last.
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
