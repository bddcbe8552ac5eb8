/// <summary>
/// Chat message kinds, in the order ChatController dispatches them.
/// </summary>
public enum ChatMessageType
{
	DirectMessage,
	RoomMessage,
	FriendInvite,
	FriendRequest,
	FriendRemoved,
	FriendAdded,
	StatusUpdate,
	GameInvite,
	FriendInfoUpdated
}
