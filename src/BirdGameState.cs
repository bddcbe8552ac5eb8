/// <summary>
/// Phases of the bird game, in the case order of BirdGame.SetState.
/// </summary>
public enum BirdGameState
{
	Start,
	Spinning,
	BirdPicking,
	ContinuePending
}
