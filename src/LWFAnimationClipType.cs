/// <summary>
/// How a clip plays; playValue is the loop count for Loop, the frame offset for Stop and the delay
/// for DelayStart.
/// </summary>
public enum LWFAnimationClipType
{
	Loop,
	PlayOnce,
	Stop,
	DelayStart
}
