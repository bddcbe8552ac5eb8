/// <summary>
/// Outgoing socket event types; the lower-case names are the event names. Only sendMessage and
/// sendRoomMessage may go over UDP.
/// </summary>
public enum BackgroundMessageOutTypes
{
	sendMessage,
	sendRoomMessage,
	kickUser,
	createRoom,
	joinRoom,
	joinRandomRoom,
	leaveRoom
}
