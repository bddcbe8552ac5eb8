/// <summary>
/// Nose looks; None is 0.
/// </summary>
public enum NoseID
{
	None
}
