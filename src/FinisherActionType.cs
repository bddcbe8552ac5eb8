/// <summary>
/// Finisher inputs; names are sheet values and prefab name prefixes.
/// </summary>
public enum FinisherActionType
{
	Tap,
	MultiTap,
	Swipe
}
