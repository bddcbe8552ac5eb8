/// <summary>
/// Clockwise from Up in 45 degree steps, so the arrow angle is 45 times the value.
/// </summary>
public enum FinisherSwipeDirection
{
	Up,
	UpRight,
	Right,
	DownRight,
	Down,
	DownLeft,
	Left,
	UpLeft
}
