/// <summary>
/// Eye looks. 0 is left for no item, as in ShoeID, so JoeOffice is 1.
/// </summary>
public enum EyeID
{
	JoeOffice = 1
}
