/// <summary>
/// LWF labels of the stage 9 ghost painting.
/// </summary>
public enum GhostPaintingAnimations
{
	GhostEnter,
	GhostLoop,
	GhostExit
}
