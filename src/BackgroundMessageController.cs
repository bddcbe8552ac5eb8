/*
 * Singleton hub for room messaging over a Socket.IO link and a UDP channel. Awake wires both
 * interfaces' events, Connect runs once loginCredentials is set, a connect triggers login, and the
 * login callback rejoins earlier rooms and opens UDP. Incoming messages and callbacks become
 * Message objects that update the shared rooms, roomOptions and userCache tables before being
 * raised through OnNewMessageReceived or OnCallbackReceived. While caching is on, messages of type
 * message are queued and flushed in arrival order when it is turned off. After a disconnect, a
 * coroutine clears all rooms unless a reconnect comes within ROOM_EXPIRATION_TIME seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundMessageController : Singleton<BackgroundMessageController>
{
    /// <summary>
    /// Compared against realtimeSinceStartup, so the countdown uses unscaled time.
    /// </summary>
    private const float ROOM_EXPIRATION_TIME = 60; //seconds

    /// <summary>
    /// Login name used for Login and as From on outgoing messages; Connect does nothing while it is
    /// empty, and incoming messages whose From equals it are treated as this client's own.
    /// </summary>
    public static string loginCredentials = string.Empty;
    /// <summary>
    /// Room id to member login names; the key alone means this client is in the room, and the list
    /// is null for rooms without user tracking, so membership code checks for null.
    /// </summary>
    private Dictionary<string, List<string>> rooms = new Dictionary<string, List<string>>();
    /// <summary>
    /// Room id to the options received when the room was created or joined; added and removed
    /// together with rooms.
    /// </summary>
    private Dictionary<string, RoomOptions> roomOptions = new Dictionary<string, RoomOptions>();
    /// <summary>
    /// Login name to the info dictionary last received for that user; entries go away on leave,
    /// kick or room disconnect messages.
    /// </summary>
    private Dictionary<string, Dictionary<string, object>> userCache =
        new Dictionary<string, Dictionary<string, object>>();
    public System.Action<BackgroundMessageInTypes, Message> OnNewMessageReceived;
    public System.Action<BackgroundMessageInTypes, Message> OnCallbackReceived;
    public System.Action OnDisconnected;
    public System.Action OnConnected;
    public System.Action OnRoomExpired;

    private SocketIOMessagingInterface socketioInterface;
    private UDPMessagingInterface udpInterface;

    /// <summary>
    /// When true, Start and resuming from pause schedule a connect one second later.
    /// </summary>
    public bool enableBackgroundUpdates;

    /// <summary>
    /// While true, incoming messages of type message wait in cachedMessages instead of being
    /// dispatched.
    /// </summary>
    private bool cacheMessages = false;
    private Queue<CachedMessage> cachedMessages;

    /// <summary>
    /// Realtime of the last disconnect; ExpireRoomsSoon waits until this plus ROOM_EXPIRATION_TIME.
    /// </summary>
    private float disconnectedTime;

    protected override void Awake()
    {
        base.Awake();

        // The queue must exist before either interface can deliver, since ReceivedMessageHandler
        // may enqueue into it.
        cachedMessages = new Queue<CachedMessage>();

        // Each interface gets its own child GameObject; Socket.IO carries connect, disconnect,
        // messages and callbacks, while UDP only feeds messages into the same handler.
        socketioInterface = MessagingInterfaceFactory<SocketIOMessagingInterface>.Create(this.gameObject);
        socketioInterface.OnConnectedHandler += MessagingInterfaceConnected;
        socketioInterface.OnDisconnectedHandler += MessagingInterfaceDisconnected;
        socketioInterface.OnMessageReceivedHandler += ReceivedMessageHandler;
        socketioInterface.OnCallbackHandler += ReceivedCallbackHandler;

        udpInterface = MessagingInterfaceFactory<UDPMessagingInterface>.Create(this.gameObject);
        udpInterface.OnMessageReceivedHandler += ReceivedMessageHandler;
    }

    void Start()
    {
        if (enableBackgroundUpdates)
        {
            // Started by name so OnApplicationPause can stop it with the same string.
            StartCoroutine("ConnectSoon");
        }
    }

    void OnApplicationQuit()
    {
        socketioInterface.Disconnect();
        udpInterface.Disconnect();
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // Pausing drops both links and cancels a pending connect; resuming schedules a new one
            // only when background updates are enabled.
            socketioInterface.Disconnect();
            udpInterface.Disconnect();

            StopCoroutine("ConnectSoon");
        }
        else
        {
            if (enableBackgroundUpdates)
            {
                StartCoroutine("ConnectSoon");
            }
        }
    }

    System.Collections.IEnumerator ConnectSoon()
    {
        yield return new WaitForSeconds(1);
        
        Connect();
    }

    /// Messaging Interface things!
    public void Connect()
    {
        // The connect is skipped without credentials, because MessagingInterfaceConnected logs in
        // with them right after connecting.
        if (!string.IsNullOrEmpty(loginCredentials))
        {
            socketioInterface.Connect("https://socket.messaging.example/socket.io/");
        }
    }

    public bool IsConnected()
    {
        return socketioInterface.IsConnected;
    }

    /// <summary>
    /// Passing false keeps rooms and roomOptions, so the next login callback can rejoin those
    /// rooms.
    /// </summary>
    public void Disconnect(bool clearRooms = true)
    {
        socketioInterface.Disconnect();
        udpInterface.Disconnect();

        if (clearRooms)
        {
            rooms.Clear();
            roomOptions.Clear();
        }
    }

    public void EmitMessage(BackgroundMessageOutTypes type, Dictionary<string, object> payload)
    {
        socketioInterface.EmitMessage(type, payload);
    }

    public void EmitMessage(BackgroundMessageOutTypes type, Message message)
    {
        // A null message is dropped quietly; otherwise it is flattened with GetPayload before
        // sending.
        if (message == null)
        {
            return;
        }

        var payload = message.GetPayload();
        socketioInterface.EmitMessage(type, payload);
    }

    public void EmitUnrelievableMessage(BackgroundMessageOutTypes type, Message message)
    {
        // The UDP path takes only sendMessage and sendRoomMessage; any other type throws.
        switch (type)
        {
            case BackgroundMessageOutTypes.sendMessage:
            case BackgroundMessageOutTypes.sendRoomMessage:
            var payload = message.GetPayload();
            udpInterface.EmitMessage(type, payload);
            break;
            default:
                throw new Exception(string.Format("Message type {0} not supported for UDP", type.ToString()));
        }
    }

    public void SetShouldCacheMessages(bool shouldCache)
    {
        this.cacheMessages = shouldCache;

        // Turning caching off flushes everything queued so far before new messages start arriving
        // directly.
        if (!cacheMessages)
        {
            ProcessCache();
        }
    }

    private void ProcessCache()
    {
        // Drains in FIFO order, dispatching each message as if it had just arrived.
        while (cachedMessages.Count > 0)
        {
            CachedMessage cached = cachedMessages.Dequeue();
            DispatchNewMessage(cached.type, cached.payload);
        }
    }

    /// Room Things!
    public void KickPlayer(string roomId, string friendCode)
    {
        // Only a user listed in a room that tracks users can be kicked; a room with a null list
        // can't be checked, so nothing is sent.
        if(!rooms.ContainsKey(roomId) || rooms[roomId] == null)
        {
            return;
        }

        if(!rooms[roomId].Contains(friendCode))
        {
            return;
        }

        // Addressed to the kicked user, with type kicked and that user's name in data.
        Message message = new Message();
        message.To = friendCode;
        message.From = loginCredentials;
        message.Type = "kicked";
        message.Room = roomId;
        message.Data = new Dictionary<string, object>
        {
            {"user", friendCode}
        };

        EmitMessage(BackgroundMessageOutTypes.kickUser, message);
    }

    public bool CreateRoom(RoomOptions options)
    {
        // Returns true right after emitting, before any reply; the room is recorded later in the
        // createRoom branch of ReceivedCallbackHandler.
        Message message = new Message();
        message.From = loginCredentials;
        message.Type = "create_room";
        var data = new Dictionary<string, object>();
        data.AddRange(options.GetOptionsDictionary());
        message.Data = data;

        Debug.LogError(message);

        EmitMessage(BackgroundMessageOutTypes.createRoom, message.GetPayload());

        return true;
    }

    public void JoinRoom(string roomId, string password = null)
    {
        // Ignored when already in the room; the room only enters rooms once the joinRoom callback
        // reports joined, and a password goes in data only when given.
        if (rooms.ContainsKey(roomId))
        {
            return;
        }

        Message message = new Message();
        message.From = loginCredentials;
        message.Type = "join_room";
        message.Room = roomId;
        var data = new Dictionary<string, object>();
        if (password != null)
        {
            data.Add("password", password);
        }
        message.Data = data;

        EmitMessage(BackgroundMessageOutTypes.joinRoom, message.GetPayload());
    }

    public void JoinRandomRoom(RoomOptions options)
    {
        // No room id is set here; the options dictionary is the only data sent.
        Message message = new Message();
        message.From = loginCredentials;
        message.Type = "join_room";
        message.Data = options.GetOptionsDictionary();

        EmitMessage(BackgroundMessageOutTypes.joinRandomRoom, message.GetPayload());
    }

    public List<string> GetRoomPlayerList(string roomId)
    {
        // Returns the stored list itself, so changes by callers alter tracked membership; null
        // when not in the room or when the room has no tracking.
        if (rooms.ContainsKey(roomId))
        {
            return rooms[roomId];
        }
        return null;
    }

    public bool IsInRoom(string roomId)
    {
        return rooms.ContainsKey(roomId);
    }

    public int GetPlayerRoomCount(string roomId)
    {
        if (rooms.ContainsKey(roomId) && rooms[roomId] != null)
        {
            return rooms[roomId].Count;
        }
        // -1 covers both not being in the room and a room without tracking, keeping it apart from
        // an empty room's 0.
        return -1;
    }

    public RoomOptions GetRoomOptions(string roomId)
    {
        if (roomOptions.ContainsKey(roomId))
        {
            return roomOptions[roomId];
        }
        return null;
    }

    public void LeaveRoom(string roomId, bool kicked = false)
    {
        if (!rooms.ContainsKey(roomId))
        {
            return;
        }

        // Only sends the request; rooms and roomOptions lose the room when the leaveRoom callback
        // arrives, and kicked goes out as 1 or 0.
        Message message = new Message();
        message.Room = roomId;
        message.Type = "leave_room";
        message.From = loginCredentials;
        message.Data = new Dictionary<string, object>
        {
            { "room", roomId },
            { "kicked", kicked ? 1 : 0}
        };

        EmitMessage(BackgroundMessageOutTypes.leaveRoom, message.GetPayload());
    }

    /// User cache things!

    private void UpdateUserCache(string friendCode, Dictionary<string, object> userInfo)
    {
        // Replaces any earlier entry, so the cache holds only the latest info per user.
        if (userCache.ContainsKey(friendCode))
        {
            userCache[friendCode] = userInfo;
        }
        else
        {
            userCache.Add(friendCode, userInfo);
        }
    }

    private void RemoveFromUserCache(string friendCode)
    {
        if (userCache.ContainsKey(friendCode))
        {
            userCache.Remove(friendCode);
        }
    }

    public Dictionary<string, object> GetFromUserCache(string friendCode)
    {
        // Null for users not in the cache.
        if (userCache.ContainsKey(friendCode))
        {
            return userCache[friendCode];
        }
        return null;
    }
    /// Message receiving magic

    private void DispatchNewMessage(BackgroundMessageInTypes type, Message message)
    {
        if (OnNewMessageReceived != null)
        {
            OnNewMessageReceived(type, message);
        }
    }

    /// <summary>
    /// Applies membership and host changes before the caching choice, so room state is current even
    /// while delivery is held back.
    /// </summary>
    private void ReceivedMessageHandler(BackgroundMessageInTypes type, Dictionary<string, object> payload)
    {
        Message message = new Message(payload);

        if (type.Equals(BackgroundMessageInTypes.message) && message.Type.Equals(MessageTypes.JoinRoom))
        {
            // The sender is added only to a tracked room this client is in, skipping its own echo;
            // a repeated join_room from the same user appends the name again.
            if (rooms.ContainsKey(message.Room) && rooms[message.Room] != null && !message.From.Equals(loginCredentials))
            {
                rooms[message.Room].Add(message.From);

                // User info rides in the message data; data that is not a dictionary comes back
                // null and the cache is left alone.
                var data = message.GetData<Dictionary<string, object>>();
                if (data != null)
                {
                    UpdateUserCache(message.From, data);
                }
            }
        }
        else if (type.Equals(BackgroundMessageInTypes.message) &&
            (message.Type.Equals(MessageTypes.LeaveRoom) || message.Type.Equals(MessageTypes.Kicked)||message.Type.Equals(MessageTypes.DisconnectedFromRoom)))
        {
            var data = message.GetData<Dictionary<string, object>>();

            // Drops the sender from a tracked room and from the user cache; List.Remove takes out
            // only the first matching name.
            if (rooms.ContainsKey(message.Room) && rooms[message.Room] != null &&
                !message.From.Equals(loginCredentials))
            {
                rooms[message.Room].Remove(message.From);
                RemoveFromUserCache(message.From);
            }
        }
        else if (type.Equals(BackgroundMessageInTypes.message) && message.Type.Equals(MessageTypes.KickedFromRoom))
        {
            //Do nothing
        }
        else if (type.Equals(BackgroundMessageInTypes.message) && message.Type.Equals(MessageTypes.ChangeHost))
        {
            // Replaces the room's options with a RoomOptions built from the old ones plus a host
            // entry set to this client's login name; the indexer throws if the room has no
            // options.
            Dictionary<string,object> dict = new Dictionary<string, object>();
            dict.Add("host",loginCredentials);

            RoomOptions options = new RoomOptions(roomOptions[message.Room],dict);
            roomOptions[message.Room] = options;
        }

        // Only type message is cached; every other incoming type is dispatched at once.
        if (cacheMessages && type.Equals(BackgroundMessageInTypes.message))
        {
            var cache = new CachedMessage();
            cache.type = type;
            cache.payload = message;
            cachedMessages.Enqueue(cache);
        }
        else
        {
            DispatchNewMessage(type, message);
        }
    }

    private void ReceivedCallbackHandler(BackgroundMessageInTypes type, Dictionary<string, object> payloadDict)
    {
        // Replies to this client's own requests; each branch updates local room state, then the
        // callback is forwarded through OnCallbackReceived.
        Message message = new Message(payloadDict);

        var data = message.GetData<Dictionary<string, object>>();

        if (type.Equals(BackgroundMessageInTypes.joinRoom))
        {
            // Nothing is recorded unless joined parses as true; parsing the string form accepts a
            // boxed bool or the text True or true.
            if (bool.Parse(data["joined"].ToString()))
            {
                Dictionary<string, object> options = (Dictionary<string, object>)data["options"];
                var opt = new RoomOptions(options);

                roomOptions.Add(message.Room, opt);

                // Rooms without user tracking are stored with a null list, which the membership
                // methods treat as untracked.
                List<string> users = null;
                if (opt.TrackUsers)
                {
                    users = new List<string>();
                }

                if (opt.TrackUsers && data.ContainsKey("users"))
                {
                    var userList = (List<object>)data["users"];
                    for (int i = 0; i < userList.Count; i++)
                    {
                        // Each entry is a user dictionary; its login_name becomes the member name
                        // and the whole dictionary is cached as that user's info.
                        var userDict = (Dictionary<string, object>)userList[i];

                        users.Add(userDict["login_name"].ToString());
                        UpdateUserCache(userDict["login_name"].ToString(), userDict);
                    }
                }

                rooms.Add(message.Room, users);
            }
        }
        else if (type.Equals(BackgroundMessageInTypes.leaveRoom))
        {
            // Leaving removes the room from both tables, but members' userCache entries stay.
            if (rooms.ContainsKey(message.Room))
            {
                rooms.Remove(message.Room);
            }
            if (roomOptions.ContainsKey(message.Room))
            {
                roomOptions.Remove(message.Room);
            }
        }
        else if (type.Equals(BackgroundMessageInTypes.createRoom))
        {
            if (GameModel.isTestMode)
                Debug.Log("Room " + message.Room + " created successfully! Tracking users? " + data["trackUsers"].ToString());

            // The creator in message.From becomes the first member only when trackUsers is 1;
            // otherwise the room is stored with a null list.
            List<string> users = null;

            //trackUsers is an int, not a bool for whatever reason
            if (data.ContainsKey("trackUsers") && int.Parse(data["trackUsers"].ToString()) == 1)
            {
                users = new List<string>();
                users.Add(message.From);
            }

            rooms.Add(message.Room, users);
            // The reply data also serves as the room's options.
            roomOptions.Add(message.Room, new RoomOptions(data));
        }
        else if (type.Equals(BackgroundMessageInTypes.login))
        {
            // Rooms and options are copied, then cleared, then each old room is rejoined with its
            // saved password; clearing first matters because JoinRoom returns early for rooms
            // still present.
            var oldRooms = new Dictionary<string, List<string>>();
            oldRooms.AddRange(rooms);
            var roomOpts = new Dictionary<string, RoomOptions>();
            roomOpts.AddRange(roomOptions);
            rooms.Clear();
            roomOptions.Clear();

            foreach (var kvp in oldRooms)
            {
                JoinRoom(kvp.Key, roomOpts[kvp.Key].Password);
            }

            // UDP is connected and logged in only after the Socket.IO login callback.
            udpInterface.Connect("udp.messaging.example", 49200);
            udpInterface.Login(loginCredentials);

            if (OnConnected != null)
            {
                OnConnected();
            }
        }

        // Raised after local state changes, so listeners already see the updated rooms.
        if (OnCallbackReceived != null)
        {
            OnCallbackReceived(type, message);
        }
    }

    private void MessagingInterfaceConnected()
    {
        if (GameModel.isTestMode)
            Debug.Log("Connected to chat");

        if (GameModel.isTestMode)
            Debug.Log("Calling login");

        // Login runs on every connect; its callback then restores rooms.
        socketioInterface.Login(loginCredentials);

        // A reconnect cancels the pending expiry, so rooms survive a short drop.
        StopCoroutine("ExpireRoomsSoon");
    }

    private void MessagingInterfaceDisconnected(string reason)
    {
        if (GameModel.isTestMode)
            Debug.Log("Disconnected from chat");

        disconnectedTime = Time.realtimeSinceStartup;

        if (OnDisconnected != null)
        {
            OnDisconnected();
        }

        //Read: Now that we're disconnected, manually expire the rooms after a certain amount of time
        StopCoroutine("ExpireRoomsSoon");
        // Restarting resets the countdown to this latest disconnect.
        StartCoroutine("ExpireRoomsSoon");
    }

    System.Collections.IEnumerator ExpireRoomsSoon()
    {
        // Polls every frame in realtime; a disconnect at 100 s expires rooms at 160 s.
        while (Time.realtimeSinceStartup < disconnectedTime + ROOM_EXPIRATION_TIME)
        {
            yield return null;
        }

        ExpireRooms();
    }

    void ExpireRooms()
    {
        if (GameModel.isTestMode)
            Debug.Log("Room expired");

        // Only local state is cleared; no leave requests are sent.
        rooms.Clear();
        roomOptions.Clear();

        if (OnRoomExpired != null)
        {
            OnRoomExpired();
        }
    }

    /// <summary>
    /// Queue entry pairing an incoming type with its Message until ProcessCache dispatches it.
    /// </summary>
    public struct CachedMessage
    {
        public BackgroundMessageInTypes type;
        public Message payload;
    }

}
