/// <summary>
/// LWF labels of the finisher input markers.
/// </summary>
public enum FinisherInputAnimations
{
	None,
	Tap_Init,
	Tap_Win,
	Tap_Fail,
	Swipe_Init,
	Swipe_Win,
	Swipe_Fail,
	MultiTap
}
