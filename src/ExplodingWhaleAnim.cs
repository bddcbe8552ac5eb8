/// <summary>
/// LWF labels of the exploding whale, parsed by name: Enter, then Land, then Idle.
/// </summary>
public enum ExplodingWhaleAnim
{
	None,
	Enter,
	Land,
	Idle,
	Grow
}
