/// <summary>
/// Hat looks; None is 0.
/// </summary>
public enum HatID
{
	None,
	CrownJoe
}
