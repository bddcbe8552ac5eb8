/// <summary>
/// String constants for the type field of Message, compared against Message.Type in
/// BackgroundMessageController and set on outgoing messages. The controller acts on join_room,
/// leave_room, kicked, disconnected_from_room, kicked_from_room and change_host, and all others
/// pass straight to OnNewMessageReceived listeners. Default equals the type a new Message starts
/// with. The values are exact wire strings, and some senders use the same text as literals, so a
/// changed value stops matching those literals and messages using the old string.
/// </summary>
public sealed class MessageTypes
{
    public const string Default = "default";

    public const string CreateRoom = "create_room";
    public const string JoinRoom = "join_room";
    public const string LeaveRoom = "leave_room";
    public const string DisconnectedFromRoom = "disconnected_from_room";
    public const string Kicked = "kicked";
    public const string KickedFromRoom = "kicked_from_room";
    public const string KickProxy = "kick_proxy";
    public const string ChangeHost = "change_host";
    public const string FriendRequest = "friend_request";
    public const string FriendRequestRemoved = "friend_request_removed";
    public const string FriendInvite = "friend_invite";
    public const string FriendAdded = "friend_added";
    public const string FriendBlocked = "friend_blocked";
    public const string FriendRemoved = "friend_removed";
    public const string FriendJoinRoom = "friend_join_room";
    public const string FriendLeaveRoom = "friend_leave_room";
    public const string FriendOffline = "friend_offline";
    public const string FriendOnline = "friend_online";
    public const string FriendInfoUpdated = "friend_info_updated";
    public const string RoomMessage = "room_message";
    public const string DirectMessage = "direct_message";
    public const string GameInvite = "game_invite";
    public const string TouchBegan = "touch_began";
    public const string TouchMoved = "touch_moved";
    public const string TouchEnded = "touch_ended";
    public const string EquipWeapon = "equip_weapon";
    public const string UpgradeWeapon = "upgrade_weapon";
    public const string CustomizeWeapon = "cust_weapon";
    public const string CustomizeBoss = "cust_boss";
    public const string InitPlayer = "init_player";
    public const string BossRevive = "boss_revive";
    public const string BossDeath = "boss_death";
}
