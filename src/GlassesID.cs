/// <summary>
/// Glasses looks; None is 0.
/// </summary>
public enum GlassesID
{
	None
}
