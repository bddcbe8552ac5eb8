/// <summary>
/// LWF labels of the intro.
/// </summary>
public enum IntroAnimations
{
	Scene01,
	Scene02,
	Scene03
}
