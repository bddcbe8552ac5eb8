// Stand-in for EZ GUI's POINTER_INFO: the pointer record handed to a control's input delegates.
// Only the event kind is read by the game's handlers.
public struct POINTER_INFO
{
	// What the pointer did to the control.
	public enum INPUT_EVENT
	{
		PRESS,
		RELEASE,
		TAP,
		MOVE_OFF,
		RELEASE_OFF,
		DRAG
	}

	public INPUT_EVENT evt;
}
