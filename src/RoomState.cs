/*
 * Room states from None (0); each joining state is declared just before its in-room state.
 */
using UnityEngine;

public enum RoomState
{
	None,
	SinglePlayer,
	JoiningRandom,
	InRandom,
	JoiningFriendly,
	InFriendly
}
