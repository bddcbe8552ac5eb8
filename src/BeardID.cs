/// <summary>
/// Beard looks; names are sprite folders and sheet names. 0 is left for no item, as in ShoeID, so
/// JoeOffice is 1.
/// </summary>
public enum BeardID
{
	JoeOffice = 1
}
