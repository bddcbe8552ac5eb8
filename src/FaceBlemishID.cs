/// <summary>
/// Face blemishes, kept with noses; None is 0.
/// </summary>
public enum FaceBlemishID
{
	None
}
