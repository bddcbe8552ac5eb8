/// <summary>
/// LWF labels of the whip.
/// </summary>
public enum WhipAnimation
{
	Attack
}
