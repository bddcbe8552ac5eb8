/// <summary>
/// None is 0 and JoeOffice 1; the test unlock loop starts at 2. Names are sheet names and LWF sheet
/// file names.
/// </summary>
public enum BossID
{
	None,
	JoeOffice,
	LennieSecurity,
	JasonGameshop,
	Custom,
	Unset
}
