/// <summary>
/// LWF labels of the boss battle banner, parsed by name; None is the fallback.
/// </summary>
public enum BannerAnimations
{
	None,
	BannerStart,
	BannerLoop,
	BannerEnd
}
