/// <summary>
/// The states the game sets: NewGame (start without a finished intro), Map and InGame (a stage is
/// loaded). NewGame is 0, the state before the first change.
/// </summary>
public enum GameState
{
	NewGame,
	Map,
	InGame
}
