/// <summary>
/// Blood colours, in the order BloodCustomizationModel adds them; None is 0.
/// </summary>
public enum BloodID
{
	None,
	Red,
	Black,
	Zombie,
	Gear,
	Rainbow
}
