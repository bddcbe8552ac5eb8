/*
 * Bridges chat and social traffic between the game and the background message controller. Outgoing
 * sends build a Message with the local login name as sender, a type string and a Data dictionary,
 * then emit it. Incoming handlers are tagged with the message kind and the type strings they
 * accept. Each one logs the sender and, when the game controller's ChatMessageRecieved callback is
 * set, forwards a ChatMessageType with the sender and the raw message. Awake publishes the
 * component as the static instance, which stays null until then.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class ChatController : MessagingMonoBehavior
{
    public static System.Action<string, FriendStatus> onFriendStatusUpdate;

    /// <summary>
    /// Set in Awake; if more than one ChatController awakes, the last one to do so wins.
    /// </summary>
    public static ChatController instance { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Sends a direct message on the sendMessage channel: toCode goes into To, and the text travels
    /// under the "message" key of Data with type direct_message.
    /// </summary>
    public void SendChatMessage(string toCode, string message)
    {
        Message message2 = new Message();
        message2.From = Singleton<AccountModel>.instance.loginName;
        message2.To = toCode;
        message2.Type = "direct_message";
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("message", message);
        message2.Data = dictionary;
        Singleton<BackgroundMessageController>.instance.EmitMessage(BackgroundMessageOutTypes.sendMessage, message2);
    }

    /// <summary>
    /// Room messages put the room name in both To and Room, and go out on the separate
    /// sendRoomMessage channel rather than sendMessage.
    /// </summary>
    public void SendRoomMessage(string roomName, string message)
    {
        Message message2 = new Message();
        message2.From = Singleton<AccountModel>.instance.loginName;
        message2.To = roomName;
        message2.Room = roomName;
        message2.Type = "room_message";
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("message", message);
        message2.Data = dictionary;
        Singleton<BackgroundMessageController>.instance.EmitMessage(BackgroundMessageOutTypes.sendRoomMessage, message2);
    }

    /// <summary>
    /// Sends an invite only when all three conditions hold: a non-empty room id, a room state of
    /// InFriendly and a current stage. Otherwise the call silently does nothing.
    /// </summary>
    public void SendRoomInvite(string toCode)
    {
        if (!string.IsNullOrEmpty(MultiplayerController.instance.GetCurrentRoomId()) && MultiplayerController.instance.roomState == RoomState.InFriendly && Singleton<StageController>.instance.currentStage != null)
        {
            Message message = new Message();
            message.From = Singleton<AccountModel>.instance.loginName;
            message.To = toCode;
            message.Type = "game_invite";
            message.Room = MultiplayerController.instance.GetCurrentRoomId();
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // The stage id travels as its string form under the "stage" key, while the room id
            // goes in Room.
            dictionary.Add("stage", Singleton<StageController>.instance.currentStage.stageID.ToString());
            message.Data = dictionary;
            Singleton<BackgroundMessageController>.instance.EmitMessage(BackgroundMessageOutTypes.sendMessage, message);
        }
    }

    /// <summary>
    /// The callback receives the sender name and the whole Message, so the chat text is still
    /// inside Data under "message".
    /// </summary>
    [AcceptType(new string[] { "direct_message" })]
    [AcceptMessage(new BackgroundMessageInTypes[] { BackgroundMessageInTypes.message })]
    private void ReceivedChatMessage(BackgroundMessageInTypes type, Message message)
    {
        Debug.Log(message.From + "," + ChatMessageType.DirectMessage);
        // With no listener set on the game controller, the message is only logged and then
        // dropped.
        if (Singleton<GameController>.instance.ChatMessageRecieved != null)
        {
            Singleton<GameController>.instance.ChatMessageRecieved(ChatMessageType.DirectMessage, message.From, message);
        }
    }

    [AcceptMessage(new BackgroundMessageInTypes[] { BackgroundMessageInTypes.message })]
    [AcceptType(new string[] { "room_message" })]
    private void ReceivedRoomMessage(BackgroundMessageInTypes type, Message message)
    {
        Debug.Log(message.From + "," + ChatMessageType.RoomMessage);
        if (Singleton<GameController>.instance.ChatMessageRecieved != null)
        {
            Singleton<GameController>.instance.ChatMessageRecieved(ChatMessageType.RoomMessage, message.From, message);
        }
    }

    [AcceptType(new string[] { "friend_invite" })]
    [AcceptMessage(new BackgroundMessageInTypes[] { BackgroundMessageInTypes.message })]
    private void ReceivedFriendInvite(BackgroundMessageInTypes type, Message message)
    {
        Debug.Log(message.From + "," + ChatMessageType.FriendInvite);
        if (Singleton<GameController>.instance.ChatMessageRecieved != null)
        {
            Singleton<GameController>.instance.ChatMessageRecieved(ChatMessageType.FriendInvite, message.From, message);
        }
    }

    [AcceptType(new string[] { "friend_request" })]
    [AcceptMessage(new BackgroundMessageInTypes[] { BackgroundMessageInTypes.message })]
    private void ReceivedFriendRequest(BackgroundMessageInTypes type, Message message)
    {
        Debug.Log(message.From);
        Debug.Log(message.From + "," + ChatMessageType.FriendRequest);
        if (Singleton<GameController>.instance.ChatMessageRecieved != null)
        {
            Singleton<GameController>.instance.ChatMessageRecieved(ChatMessageType.FriendRequest, message.From, message);
        }
    }

    /// <summary>
    /// Three removal types share this handler and all map to FriendRemoved. A listener that must
    /// tell a withdrawn request, a removal and a block apart has to read message.Type.
    /// </summary>
    [AcceptType(new string[] { "friend_request_removed", "friend_removed", "friend_blocked" })]
    [AcceptMessage(new BackgroundMessageInTypes[] { BackgroundMessageInTypes.message })]
    private void ReceivedFriendRemoved(BackgroundMessageInTypes type, Message message)
    {
        Debug.Log(message.From);
        Debug.Log(message.From + "," + ChatMessageType.FriendRemoved);
        if (Singleton<GameController>.instance.ChatMessageRecieved != null)
        {
            Singleton<GameController>.instance.ChatMessageRecieved(ChatMessageType.FriendRemoved, message.From, message);
        }
    }

    [AcceptType(new string[] { "friend_added" })]
    [AcceptMessage(new BackgroundMessageInTypes[] { BackgroundMessageInTypes.message })]
    private void ReceivedFriendRequestAccept(BackgroundMessageInTypes type, Message message)
    {
        Debug.Log(message.From + "," + ChatMessageType.FriendAdded);
        if (Singleton<GameController>.instance.ChatMessageRecieved != null)
        {
            Singleton<GameController>.instance.ChatMessageRecieved(ChatMessageType.FriendAdded, message.From, message);
        }
    }

    /// <summary>
    /// Joining or leaving a room and going online or offline all collapse into StatusUpdate, so the
    /// specific change is carried only in message.Type.
    /// </summary>
    [AcceptType(new string[] { "friend_join_room", "friend_leave_room", "friend_online", "friend_offline" })]
    [AcceptMessage(new BackgroundMessageInTypes[] { BackgroundMessageInTypes.message })]
    private void ReceivedStatusUpdate(BackgroundMessageInTypes type, Message message)
    {
        Debug.Log(message.From + "," + ChatMessageType.StatusUpdate);
        if (Singleton<GameController>.instance.ChatMessageRecieved != null)
        {
            Singleton<GameController>.instance.ChatMessageRecieved(ChatMessageType.StatusUpdate, message.From, message);
        }
    }

    /// <summary>
    /// Forwards as GameInvite; the incoming message can be read through the same fields
    /// SendRoomInvite fills, the room id in Room and the stage id in Data.
    /// </summary>
    [AcceptMessage(new BackgroundMessageInTypes[] { BackgroundMessageInTypes.message })]
    [AcceptType(new string[] { "game_invite" })]
    private void ReceivedGameInvite(BackgroundMessageInTypes type, Message message)
    {
        Debug.Log(message.From + "," + ChatMessageType.StatusUpdate);
        if (Singleton<GameController>.instance.ChatMessageRecieved != null)
        {
            Singleton<GameController>.instance.ChatMessageRecieved(ChatMessageType.GameInvite, message.From, message);
        }
    }

    /// <summary>
    /// Forwards friend_info_updated as FriendInfoUpdated, with the same sender-and-message
    /// signature as the other handlers.
    /// </summary>
    [AcceptType(new string[] { "friend_info_updated" })]
    [AcceptMessage(new BackgroundMessageInTypes[] { BackgroundMessageInTypes.message })]
    private void ReceivedFriendInfoUpdate(BackgroundMessageInTypes type, Message message)
    {
        Debug.Log(message.From + "," + ChatMessageType.FriendInfoUpdated);
        if (Singleton<GameController>.instance.ChatMessageRecieved != null)
        {
            Singleton<GameController>.instance.ChatMessageRecieved(ChatMessageType.FriendInfoUpdated, message.From, message);
        }
    }
}
