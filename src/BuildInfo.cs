/// <summary>
/// Exposes when and by whom this build was made, as compile-time string constants.
/// </summary>
public class BuildInfo
{
	public const string BUILD_DATE = "02/22/2016 12:07:07";
	public const string BUILD_USER = "builduser";
}
