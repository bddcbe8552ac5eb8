/// <summary>
/// Incoming socket event types; the lower-case names are the event names.
/// </summary>
public enum BackgroundMessageInTypes
{
	message,
	joinRoom,
	leaveRoom,
	createRoom,
	login
}
