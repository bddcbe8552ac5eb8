/// <summary>
/// Map n is n: normal maps are 1 to 10 and mirror maps 11 to 20.
/// </summary>
public enum MapID
{
	Map1 = 1,
	Map2 = 2
}
