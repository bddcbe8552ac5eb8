/*
 * Keeps the local game in step with up to two other players who share a room, sending and
 * receiving messages through the background message controller. Game-state changes and the
 * random-matching toggle drive the room state between None, SinglePlayer, the two Joining states
 * and the two In states. The create/join reply settles that state and fires one-shot join
 * callbacks. While in a room, local events (weapon choice, upgrades, customization, touches, boss
 * deaths, revives) go out as typed room messages. Attribute-tagged handlers apply peers' messages
 * to NetworkPlayer objects keyed by login name and to their bosses. LeaveRoom resets all per-room
 * collections and callbacks, so a pending join is dropped when a leave happens.
 */
using DarkTonic.MasterAudio;
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerController : MessagingMonoBehavior
{
    /// <summary>
    /// Current phase of matchmaking. Change it through UpdateRoomState, which fires
    /// RoomStateUpdatedDelegate; writing the public field directly skips that notification.
    /// </summary>
    public RoomState roomState;

    /// <summary>
    /// One-shot callbacks for the pending create/join request. The join methods add to them,
    /// ReceivedRoomCallback runs one and then nulls both, and LeaveRoom also nulls them.
    /// </summary>
    System.Action onJoinRoomSuccess;
    System.Action onJoinRoomFail;
    /// <summary>
    /// Set by LeaveRoom from its argument and run once by ReceivedLeaveRoomCallback when the server
    /// confirms the leave.
    /// </summary>
    System.Action onLeaveRoom;

    /// <summary>
    /// Counts the local player too. It is used as the room's MaxUsers and by isRoomFull.
    /// </summary>
    public const int MAX_PLAYERS = 3;

    /// <summary>
    /// Upper rate, per touch index, for touch_moved messages. Awake turns it into sendInterval = 1
    /// / 10 = 0.1 seconds.
    /// </summary>
    public const int SEND_RATE = 10;
    float sendInterval;

    /// <summary>
    /// A non-null value is what makes isInRoom true. It is filled from the message controller after
    /// a successful create or join and set to null by LeaveRoom.
    /// </summary>
    RoomOptions currentRoomOptions;
    string currentRoomId = string.Empty;

    /// <summary>
    /// Time.time of the last touch message sent for each touch index, used to throttle moves.
    /// </summary>
    Dictionary<int, float> lastSendTime = new Dictionary<int, float>(TouchController.MAX_TOUCHES);

    /// <summary>
    /// Holds remote players only, keyed by login name; playerCount adds one for the local player.
    /// </summary>
    Dictionary<string, NetworkPlayer> networkPlayers = new Dictionary<string, NetworkPlayer>();
    /// <summary>
    /// Owner IDs whose boss death has already been applied or broadcast, so each death is handled
    /// once until BossAwakeHandler removes the owner.
    /// </summary>
    HashSet<string> allDeadBosses = new HashSet<string>();

    /// <summary>
    /// Stroke id per touch index, made from Time.time when the touch began. Moved and ended
    /// messages reuse it, and a touch with no recorded begin is not sent.
    /// </summary>
    Dictionary<int, string> allTouchIDs = new Dictionary<int, string>();

    static public MultiplayerController instance { get; private set; }
    public bool isInRoom { get { return currentRoomOptions != null; } }

    public int playerCount
    {
        get {
            // Two remote players give 3 here, which already makes isRoomFull true.
            return networkPlayers.Count + 1;
        }
    }

    public bool isRoomFull
    {
        get {
            return playerCount >= MAX_PLAYERS;
        }
    }

    public bool randomMatchingEnabled { get; private set; }

    /// <summary>
    /// Registers the instance and subscribes to socket, game, boss and weapon events; OnDestroy
    /// removes exactly the same handlers.
    /// </summary>
    void Awake()
    {
        instance = this;

        Singleton<BackgroundMessageController>.instance.OnConnected += OnSocketConnect;
        Singleton<BackgroundMessageController>.instance.OnDisconnected += OnSocketDisconnect;
        Singleton<BackgroundMessageController>.instance.OnRoomExpired += OnRoomExpire;

        Singleton<GameController>.instance.GameStateUpdatedDelegate += GameStateUpdatedHandler;
        Singleton<GameController>.instance.WeaponLevelChangedDelegate += WeaponLevelChangedHandler;
        Singleton<GameController>.instance.ChangeCustomizationDelegate += ChangeCustomizationHandler;
        Singleton<BossController>.instance.bossWokeUpDelegate += BossAwakeHandler;
        Singleton<BossController>.instance.bossDeathDelegate += BossDeathHandler;
        Singleton<WeaponModel>.instance.weaponCustomizationChangedDelegate += WeaponCustomizationChangedHandler;

        randomMatchingEnabled = false;
        sendInterval = 1f / SEND_RATE;
    }

    void OnDestroy()
    {
        Singleton<BackgroundMessageController>.instance.OnConnected -= OnSocketConnect;
        Singleton<BackgroundMessageController>.instance.OnDisconnected -= OnSocketDisconnect;
        Singleton<BackgroundMessageController>.instance.OnRoomExpired -= OnRoomExpire;

        Singleton<GameController>.instance.GameStateUpdatedDelegate -= GameStateUpdatedHandler;
        Singleton<GameController>.instance.WeaponLevelChangedDelegate -= WeaponLevelChangedHandler;
        Singleton<GameController>.instance.ChangeCustomizationDelegate -= ChangeCustomizationHandler;
        Singleton<BossController>.instance.bossWokeUpDelegate -= BossAwakeHandler;
        Singleton<BossController>.instance.bossDeathDelegate -= BossDeathHandler;
        Singleton<WeaponModel>.instance.weaponCustomizationChangedDelegate -= WeaponCustomizationChangedHandler;
    }

    /// <summary>
    /// Entering InGame from None starts random matching or plain single player. If the socket is
    /// down, the JoiningRandom state waits for OnSocketConnect to retry. Any other game state
    /// leaves the room and returns to None, so listeners see SinglePlayer (from LeaveRoom) and then
    /// None.
    /// </summary>
    protected void GameStateUpdatedHandler(GameState newGameState)
    {
        if (newGameState == GameState.InGame)
        {
            // Only a fresh start from None picks a mode; entering InGame again while already in a
            // room state leaves that state as it is.
            if (roomState == RoomState.None)
            {
                if(randomMatchingEnabled)
                {
                    UpdateRoomState(RoomState.JoiningRandom);

                    if (Singleton<BackgroundMessageController>.instance.IsConnected())
                        JoinRandomRoom();
                }
                else
                    UpdateRoomState(RoomState.SinglePlayer);
            }
        }
        else
        {
            LeaveRoom();
            UpdateRoomState(RoomState.None);
        }
    }

    public void UpdateRoomState(RoomState newRoomState)
    {
        // Skipping equal states means listeners hear only real transitions.
        if (newRoomState == roomState)
            return;

        roomState = newRoomState;

        if (Singleton<GameController>.instance.RoomStateUpdatedDelegate != null)
            Singleton<GameController>.instance.RoomStateUpdatedDelegate(roomState);
    }

    #region Joining and leaving rooms

    /// <summary>
    /// If already in a room, it leaves first and calls itself again from the leave confirmation,
    /// when isInRoom is false. If other players are present, it asks for confirmation first. A
    /// non-empty roomID joins that room; otherwise a new room is created. The callback gets the
    /// result decided in ReceivedRoomCallback.
    /// </summary>
    public void JoinFriendlyRoom(string roomID = null, System.Action<bool> callback = null)
    {
        if (isInRoom)
        {
            // Confirmation is asked only when someone else would be left behind. The panel's other
            // two actions report false and stay in the room.
            if (playerCount > 1)
            {
                Singleton<PanelModel>.instance.CreateConfirmationPanel(

                    panelScript =>
                    {
                        LeaveRoom(() => JoinFriendlyRoom(roomID, callback));
                    },
                    panelScript =>
                    {
                        if (callback != null)
                            callback(false);
                    },
                    panelScript =>
                    {
                        if (callback != null)
                            callback(false);
                    },
                    "You will leave the current room", string.Empty, false);
            }
            else
                LeaveRoom(() => JoinFriendlyRoom(roomID, callback));

            return;
        }
        
        if (callback != null)
        {
            // Hooked up before the request goes out so the reply can report back;
            // ReceivedRoomCallback clears them after one reply.
            onJoinRoomSuccess += () => callback(true);
            onJoinRoomFail += () => callback(false);
        }

        UpdateRoomState(RoomState.JoiningFriendly);

        if (!string.IsNullOrEmpty(roomID))
            Singleton<BackgroundMessageController>.instance.JoinRoom(roomID);
        else
        {
            // A created room tracks users, holds at most three and is given the largest possible
            // expiration.
            RoomOptions options = new RoomOptions();
            options.TrackUsers = true;
            options.MaxUsers = MAX_PLAYERS;
            options.Expiration = int.MaxValue;

            Singleton<BackgroundMessageController>.instance.CreateRoom(options);
        }
    }

    /// <summary>
    /// Works like JoinFriendlyRoom (leave first, confirm when others are present, retry after the
    /// leave), but then asks the server for any matching random room.
    /// </summary>
    public void JoinRandomRoom(System.Action<bool> callback = null)
    {
        if (isInRoom)
        {
            if (playerCount > 1)
            {
                Singleton<PanelModel>.instance.CreateConfirmationPanel(

                    panelScript =>
                    {
                        LeaveRoom(() => JoinRandomRoom(callback));
                    },
                    panelScript =>
                    {
                        if (callback != null)
                            callback(false);
                    },
                    panelScript =>
                    {
                        if (callback != null)
                            callback(false);
                    },
                    "You will leave the current room", string.Empty, false);
            }
            else
                LeaveRoom(() => JoinRandomRoom(callback));

            return;
        }

        RoomOptions options = new RoomOptions();
        options.MaxUsers = MAX_PLAYERS;
        options.TrackUsers = true;
        options.UseHost = false;
        options.NotifyFriends = false;
        // The room type groups matchmaking by stage ID modulo 30; for example stage 45 gives "15",
        // so stages 15 and 45 share a pool.
        options.Type = ((int)Singleton<StageController>.instance.currentStage.stageID % 30).ToString();

        if (callback != null)
        {
            onJoinRoomSuccess += () => callback(true);
            onJoinRoomFail += () => callback(false);
        }

        UpdateRoomState(RoomState.JoiningRandom);
        Singleton<BackgroundMessageController>.instance.JoinRandomRoom(options);
    }

    /// <summary>
    /// A createRoom reply counts as success. A joinRoom reply succeeds only when its data holds
    /// "joined" parsing to true. Anything else fails and leaves the room.
    /// </summary>
    [AcceptCallback(BackgroundMessageInTypes.createRoom, BackgroundMessageInTypes.joinRoom)]
    [AcceptType("create_room", "join_room")]
    void ReceivedRoomCallback(BackgroundMessageInTypes type, Message message)
    {
        var data = message.GetData<Dictionary<string, object>>();
        bool success = true;
        if (type == BackgroundMessageInTypes.createRoom)
        {
            if (GameModel.isTestMode)
                Debug.LogError("Room created: " + message.ToString());

            currentRoomId = message.Room;
            currentRoomOptions = Singleton<BackgroundMessageController>.instance.GetRoomOptions(currentRoomId);
        }
        else if (type == BackgroundMessageInTypes.joinRoom && data != null && data.ContainsKey("joined") && bool.Parse(data["joined"].ToString()))
        {
            if (GameModel.isTestMode)
                Debug.LogError("Room joined: " + message.ToString());

            currentRoomId = message.Room;
            currentRoomOptions = Singleton<BackgroundMessageController>.instance.GetRoomOptions(currentRoomId);

            // Reconciles with the server's user list. Any remote player not listed is removed; for
            // example, if we know A and B and the list holds only A, B is removed and announced as
            // having left.
            if (data.ContainsKey("users"))
            {
                HashSet<string> currentUsers = new HashSet<string>(networkPlayers.Keys);
                List<object> users = (List<object>)data["users"];
                foreach (object user in users)
                {
                    var userInfo = (Dictionary<string, object>)user;
                    if (userInfo.ContainsKey("login_name"))
                        currentUsers.Remove(userInfo["login_name"].ToString());
                }
                foreach (string user in currentUsers)
                {
                    RemoveNetworkPlayer(user);
                    Singleton<NotificationModel>.instance.CreateNotification(user + " has left the room.");
                }
            }
        }
        else
        {
            if (GameModel.isTestMode)
                Debug.LogError("Error join room: " + message.ToString());

            success = false;
        }

        // On success the Joining state becomes the matching In state, the caller is told, and our
        // init info is broadcast to the room.
        if (success)
        {
            if (roomState == RoomState.JoiningFriendly)
                UpdateRoomState(RoomState.InFriendly);
            else if (roomState == RoomState.JoiningRandom)
                UpdateRoomState(RoomState.InRandom);

            if (onJoinRoomSuccess != null)
                onJoinRoomSuccess();

            SendInitInfo();
        }
        else
        {
            // LeaveRoom clears the join callbacks, so the failure callback is taken first.
            System.Action joinFailed = onJoinRoomFail;
            LeaveRoom();

            if (joinFailed != null)
                joinFailed();
        }

        // Cleared after either outcome so a later reply cannot fire these callbacks again.
        onJoinRoomSuccess = null;
        onJoinRoomFail = null;
    }

    /// <summary>
    /// Asks the server to leave currentRoomId and destroys every remote player except one keyed by
    /// our own login. It swaps in fresh per-room collections and drops the join callbacks. The
    /// given callback is stored for the leave confirmation, and the state ends as SinglePlayer. It
    /// runs the same way when not in a room.
    /// </summary>
    public void LeaveRoom(System.Action callback = null)
    {
        Singleton<BackgroundMessageController>.instance.LeaveRoom(currentRoomId, false);

        // The keys are copied because RemoveNetworkPlayer removes entries while this loop runs.
        var tempKeys = new List<string>(networkPlayers.Keys);
        foreach (var loginName in tempKeys)
        {
            if (loginName != Singleton<AccountModel>.instance.loginName)
                RemoveNetworkPlayer(loginName);
        }

        lastSendTime = new Dictionary<int, float>(TouchController.MAX_TOUCHES);
        networkPlayers = new Dictionary<string, NetworkPlayer>();
        allDeadBosses = new HashSet<string>();
        allTouchIDs = new Dictionary<int, string>();
        currentRoomId = string.Empty;
        currentRoomOptions = null;
        onJoinRoomSuccess = null;
        onJoinRoomFail = null;
        // The callback is replaced rather than added to, so only the newest leave callback
        // survives.
        onLeaveRoom = null;
        if (callback != null)
            onLeaveRoom += callback;
        UpdateRoomState(RoomState.SinglePlayer);
    }

    [AcceptCallback(BackgroundMessageInTypes.leaveRoom)]
    [AcceptType("leave_room")]
    void ReceivedLeaveRoomCallback(BackgroundMessageInTypes type, Message message)
    {
        // Runs the stored leave callback once and clears it.
        if (onLeaveRoom != null)
        {
            onLeaveRoom();
            onLeaveRoom = null;
        }
    }

    #endregion
    #region Manage multiplayer state

    /// <summary>
    /// Acts only in SinglePlayer or the random states; a friendly room is left alone. Enabling
    /// joins at once, or marks JoiningRandom so OnSocketConnect retries later. Disabling leaves the
    /// room, which ends in SinglePlayer.
    /// </summary>
    public void SetRandomMatching(bool isEnabled)
    {
        if (randomMatchingEnabled == isEnabled)
            return;

        randomMatchingEnabled = isEnabled;

        if (roomState == RoomState.SinglePlayer || roomState == RoomState.InRandom || roomState == RoomState.JoiningRandom)
        {
            if (isEnabled)
            {
                if (Singleton<BackgroundMessageController>.instance.IsConnected())
                    JoinRandomRoom();
                else
                    UpdateRoomState(RoomState.JoiningRandom);
            }
            else
                LeaveRoom();
        }
    }

    public bool IsMessageFromSelf(Message message)
    {
        return message.From == Singleton<AccountModel>.instance.loginName;
    }

    public string GetCurrentRoomId()
    {
        return currentRoomId;
    }

    void OnSocketConnect()
    {
        // Retries a random join that was waiting for the socket.
        if (roomState == RoomState.JoiningRandom)
            JoinRandomRoom();
    }

    /// <summary>
    /// Remote players are kept, but their touches are cleared so none stay held while the socket is
    /// down.
    /// </summary>
    void OnSocketDisconnect()
    {
        foreach (var player in networkPlayers.Values)
            player.ClearTouches();
    }

    void OnRoomExpire()
    {
        // The state is saved because LeaveRoom overwrites it with SinglePlayer. A friendly room
        // reloads the last map and shows an alert. A random room gets an alert whose two actions
        // both rejoin a random room.
        var state = roomState;
        LeaveRoom();

        if (state == RoomState.InFriendly)
        {
            Singleton<MapController>.instance.LoadLastMap(false);
            Singleton<PanelModel>.instance.CreateAlertPanel("You were disconnected from room.", AlertPanelSize.Normal);
        }
        else if (state == RoomState.InRandom)
        {
            Singleton<PanelModel>.instance.CreateAlertPanel(
                panelScript =>
                {
                    JoinRandomRoom();
                },
                panelScript =>
                {
                    JoinRandomRoom();
                },
                "You were disconnected from room.", string.Empty, AlertPanelSize.Normal);
        }
    }

    #endregion
    #region Processing messages

    [AcceptMessage(BackgroundMessageInTypes.message)]
    [AcceptType("join_room")]
    void OnUserJoined(BackgroundMessageInTypes type, Message message)
    {
        // A peer announced its join, so our snapshot is sent straight to that peer. Its own
        // snapshot reaches us when its join succeeds.
        if (IsMessageFromSelf(message))
            return;

        // Send back init info
        SendInitInfo(message.From);
    }

    [AcceptMessage(BackgroundMessageInTypes.message)]
    [AcceptType("leave_room")]
    void OnUserLeaveRoom(BackgroundMessageInTypes type, Message message)
    {
        // Drops the peer's NetworkPlayer, boss and party entry, then tells the user.
        if (IsMessageFromSelf(message))
            return;

        RemoveNetworkPlayer(message.From);
        Singleton<NotificationModel>.instance.CreateNotification(message.From + " has left the room.");
    }

    [AcceptMessage(BackgroundMessageInTypes.message)]
    [AcceptType("disconnected_from_room")]
    void OnDisconnectedFromRoom(BackgroundMessageInTypes type, Message message)
    {
        if (IsMessageFromSelf(message))
            return;

        // Clears a peer's touches when it drops from the room but keeps its player object.
        if (NetworkPlayerExist(message.From))
            networkPlayers[message.From].ClearTouches();
    }

    #endregion
    #region Sending and receving initial player data

    /// <summary>
    /// Builds a JSON snapshot of our state. It holds the weapon ID, level and customization (if a
    /// weapon is equipped), and either boss HP or the time left until revive. It also holds the
    /// boss customization, Facebook ID and name, and boss trophies. With no target it goes to the
    /// whole room; otherwise only to that login.
    /// </summary>
    public void SendInitInfo(string target = null)
    {
        Message message = new Message();
        message.From = Singleton<AccountModel>.instance.loginName;
        message.Room = currentRoomId;
        message.Type = "init_player";

        var dict = new Dictionary<string, object>();

        WeaponManager weapon = Singleton<WeaponController>.instance.currentWeaponManager;
        if (weapon != null)
        {
            dict.Add("WeaponID", (int)weapon.weaponID);
            dict.Add("WeaponLV", (int)Singleton<WeaponModel>.instance.GetWeaponLevel(weapon.weaponID));
            dict.Add("WeaponCustID", (int)Singleton<WeaponModel>.instance.GetCustomization(weapon.weaponID));
        }

        BossScript boss = Singleton<BossController>.instance.GetLocalBoss();
        if (boss.bossDead)
        {
            // Time left until revive = wake-up time minus time since the kill; for example, a
            // 30-second wake-up killed 12 seconds ago gives 18.
            float r = boss.GetCurrentWakeUpTime() - (Time.time - boss.lastKillTime);
            dict.Add("reviveTime", r);
        }
        else
            dict.Add("hp", boss.currentHP);
        
        dict.AddRange(boss.currentBossInfo.GetDict());
        // The indexer overwrites any BossID that GetDict supplied; Add would throw on the
        // duplicate key.
        dict["BossID"] = BossID.Custom;

        dict.Add("facebook_id", Singleton<AccountModel>.instance.facebookID);
        dict.Add("facebook_name", Singleton<FacebookController>.instance.name);

        dict.Add("boss_trophies", Singleton<PlayerModel>.instance.bossTrophies);

        message.Data = Json.Serialize(dict);

        // OnInitPlayer treats To equal to Room as a room broadcast and any other target as a
        // direct reply.
        if (target == null)
            message.To = currentRoomId;
        else
            message.To = target;

        Singleton<BackgroundMessageController>.instance.EmitMessage(BackgroundMessageOutTypes.sendRoomMessage, message);
    }

    [AcceptMessage(BackgroundMessageInTypes.message)]
    [AcceptType("init_player")]
    void OnInitPlayer(BackgroundMessageInTypes type, Message message)
    {
        if (IsMessageFromSelf(message) || message.Data == null)
            return;

        // Worked out before GetNetworkPlayer creates the entry; later code uses it to decide
        // whether to apply HP and revive state.
        bool isNewPlayer = !NetworkPlayerExist(message.From);
        // True for a room broadcast; false for a reply sent straight to us by OnUserJoined.
        bool isRelevant  = message.To == message.Room;

        if (isNewPlayer)
        {
            Singleton<NotificationModel>.instance.CreateNotification(message.From + " has joined the room.");
            // Creates the player object as a side effect; the return value is not needed here.
            GetNetworkPlayer(message.From); // to create one
        }

        var data = MiniJSON.Json.Deserialize(message.Data.ToString()) as Dictionary<string, object>;
        if (data != null)
        {
            Singleton<FriendsController>.instance.AddFriendToParty(message.From, data);

            WeaponID id = data.ContainsKey("WeaponID") ? (WeaponID)int.Parse(data["WeaponID"].ToString()) : WeaponID.None;
            WeaponLevel lv = data.ContainsKey("WeaponLV") ? (WeaponLevel)int.Parse(data["WeaponLV"].ToString()) : 0;
            WeaponCustomizationID custom_id = data.ContainsKey("WeaponCustID") ? (WeaponCustomizationID)int.Parse(data["WeaponCustID"].ToString()) : 0;

            GetNetworkPlayer(message.From).WeaponController.SelectWeapon(id, lv);
            GetNetworkPlayer(message.From).WeaponController.SetCustomization(id, custom_id);

            BossInfo bossInfo = new BossInfo(data);
            BossScript boss = Singleton<BossController>.instance.GetBoss(message.From);

            // An existing boss only takes the new look. A missing one is spawned, offset by 0.1
            // along forward per known player; for example, with two remote players it spawns at z
            // = 0.2.
            if (boss != null)
                boss.LoadBossCustomization(bossInfo);
            else
                boss = Singleton<BossController>.instance.SpawnBoss(bossInfo, message.From, Vector3.forward * 0.1f * networkPlayers.Count, 200f, 0f, true);

            // HP and revive timing are applied for a newly seen player or a direct reply. A
            // repeated room broadcast from a known player updates its weapon and look but keeps
            // local boss health.
            if (isNewPlayer || !isRelevant)
            {
                if (data.ContainsKey("hp"))
                {
                    float hp = float.Parse(data["hp"].ToString());
                    boss.SetHP(hp);
                }
                    
                if (data.ContainsKey("reviveTime"))
                {
                    float r = float.Parse(data["reviveTime"].ToString());
                    // Reverses the sender's calculation by back-dating the kill. For example, with
                    // now at 100, 18 seconds left and a 30-second wake-up, t = 88, so the boss
                    // wakes at 118 here too.
                    float t = Time.time + r - boss.GetCurrentWakeUpTime();
                    boss.SetLastKillTime(t);
                    boss.KillBossNoReward(false);
                }
            }
        }
    }

    #endregion
    #region Message sending functions

    /// <summary>
    /// Unlike init_player, the data here is the dictionary itself, not a JSON string, and it is
    /// sent only while in a room.
    /// </summary>
    public void SelectWeapon(WeaponID weaponID)
    {
        if (!isInRoom) return;
        Message message = new Message();
        message.From = Singleton<AccountModel>.instance.loginName;
        message.To = currentRoomId;
        message.Room = currentRoomId;
        message.Type = "equip_weapon";

        var dict = new Dictionary<string, object>();
        dict.Add("WeaponID", (int)weaponID);
        dict.Add("WeaponLV", (int)Singleton<WeaponModel>.instance.GetWeaponLevel(weaponID));

        message.Data = dict;

        Singleton<BackgroundMessageController>.instance.EmitMessage(BackgroundMessageOutTypes.sendRoomMessage, message);
    }

    [AcceptMessage(BackgroundMessageInTypes.message)]
    [AcceptType("equip_weapon")]
    void OnWeaponSelect(BackgroundMessageInTypes type, Message message)
    {
        if (IsMessageFromSelf(message) || !NetworkPlayerExist(message.From))
            return;

        var dict = message.GetData<Dictionary<string, object>>();
        if (dict == null)
            return;

        // Unlocked is used when the sender gave no level.
        WeaponLevel weaponLV = WeaponLevel.Unlocked;

        if (dict.ContainsKey("WeaponLV"))
        {
            weaponLV = (WeaponLevel)int.Parse(dict["WeaponLV"].ToString());
        }

        if (dict.ContainsKey("WeaponID"))
        {
            WeaponID id = (WeaponID)int.Parse(dict["WeaponID"].ToString());

            networkPlayers[message.From].WeaponController.SelectWeapon(id, weaponLV);
        }
    }

    void WeaponLevelChangedHandler(WeaponID weaponID, WeaponLevel weaponLevel)
    {
        if (!isInRoom) return;
        // Only a change to Upgraded is broadcast; other level changes stay local.
        if (weaponLevel == WeaponLevel.Upgraded)
        {
            Message message = new Message();
            message.From = Singleton<AccountModel>.instance.loginName;
            message.To = currentRoomId;
            message.Room = currentRoomId;
            message.Type = "upgrade_weapon";

            var dict = new Dictionary<string, object>();
            dict.Add("WeaponID", (int)weaponID);

            message.Data = dict;

            Singleton<BackgroundMessageController>.instance.EmitMessage(BackgroundMessageOutTypes.sendRoomMessage, message);
        }
    }

    [AcceptMessage(BackgroundMessageInTypes.message)]
    [AcceptType("upgrade_weapon")]
    void OnWeaponUpgrade(BackgroundMessageInTypes type, Message message)
    {
        if (IsMessageFromSelf(message) || !NetworkPlayerExist(message.From))
            return;

        var dict = message.GetData<Dictionary<string, object>>();

        if (dict != null && dict.ContainsKey("WeaponID"))
        {
            WeaponID id = (WeaponID)int.Parse(dict["WeaponID"].ToString());

            // The peer's weapon controller performs the upgrade itself; no level is sent.
            networkPlayers[message.From].WeaponController.UpgradeWeapon(id);
        }
    }

    void WeaponCustomizationChangedHandler(WeaponID weaponID, WeaponCustomizationID customizationID)
    {
        if (!isInRoom) return;

        Message message = new Message();
        message.From = Singleton<AccountModel>.instance.loginName;
        message.To = currentRoomId;
        message.Room = currentRoomId;
        message.Type = "cust_weapon";

        var dict = new Dictionary<string, object>();
        dict.Add("WeaponID", (int)weaponID);
        dict.Add("CustID", (int)customizationID);
        message.Data = dict;

        Singleton<BackgroundMessageController>.instance.EmitMessage(BackgroundMessageOutTypes.sendRoomMessage, message);
    }

    [AcceptMessage(BackgroundMessageInTypes.message)]
    [AcceptType("cust_weapon")]
    void OnWeaponCustomizationChanged(BackgroundMessageInTypes type, Message message)
    {
        if (IsMessageFromSelf(message) || !NetworkPlayerExist(message.From))
            return;
        var dict = message.GetData<Dictionary<string, object>>();
        if (dict == null)
            return;
        // Missing keys fall back to WeaponID.None and customization 0.
        WeaponID id = dict.ContainsKey("WeaponID") ? (WeaponID)int.Parse(dict["WeaponID"].ToString()) : WeaponID.None;
        WeaponCustomizationID custom_id = dict.ContainsKey("CustID") ? (WeaponCustomizationID)int.Parse(dict["CustID"].ToString()) : 0;
        networkPlayers[message.From].WeaponController.SetCustomization(id, custom_id);
    }

    /// <summary>
    /// Sends a local touch to the room. Moves are throttled per touch index, a stroke id is
    /// assigned when the touch begins, and touches with no recorded begin are dropped. A began
    /// touch also reports what it hit.
    /// </summary>
    public void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
    {
        if (!isInRoom) return;

        // Only moves are throttled. With a 0.1-second interval, a move at 1.05 after a send at
        // 1.00 is dropped. Began and ended always pass and reset the timer.
        if (touchType == TouchType.Moved && lastSendTime.ContainsKey(touchIndex) && (lastSendTime[touchIndex] + sendInterval > Time.time))
            return;

        lastSendTime[touchIndex] = Time.time;

        string type;

        switch (touchType)
        {
            case TouchType.Began:
                type = "touch_began";
                break;
            case TouchType.Moved:
                type = "touch_moved";
                break;
            case TouchType.Ended:
                type = "touch_ended";
                break;
            default:
                return;
        }

        // A began touch gets a new stroke id. Moved or ended touches on an index with no begin
        // since joining (LeaveRoom resets the map) are not sent.
        if (touchType == TouchType.Began)
            allTouchIDs[touchIndex] = Time.time.ToString();
        else if (!allTouchIDs.ContainsKey(touchIndex))
            return;

        string touchResponse = null;
        // Only a began touch carries a response. A body part gives "boss/" + the boss owner + "/"
        // + the part's object name; any other object gives its object name.
        if (touchType == TouchType.Began && touchedObject != null)
        {
            if (touchedObject.tag == GameConstants.TAG_BODY_PART)
            {
                BodyPart part = touchedObject.GetComponent<BodyPart>();
                if (part != null)
                    touchResponse = "boss/" + part.bossScript.ownerPlayerID + "/" + part.gameObject.name;
            }
            else
                touchResponse = touchedObject.gameObject.name;
        }

        TouchMessage message = new TouchMessage(currentRoomId, Singleton<AccountModel>.instance.loginName, position, allTouchIDs[touchIndex], touchIndex, type, touchResponse);
        message.Send();
    }

    [AcceptMessage(BackgroundMessageInTypes.message)]
    [AcceptType("touch_began", "touch_moved", "touch_ended")]
    void TouchCallback(BackgroundMessageInTypes type, Message message)
    {
        if (IsMessageFromSelf(message) || !NetworkPlayerExist(message.From))
            return;

        // The parsed touch goes to that peer's NetworkPlayer, which keeps its touches.
        TouchMessage m = TouchMessage.Parse(message);
        networkPlayers[message.From].Process(m);
    }

    void BossDeathHandler(string ownerID, bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown)
    {
        
        // The owner is recorded before the room check, so deaths in single player are tracked too.
        // OnBossDeath records the owner before calling KillBoss, so any death event raised by that
        // call stops here and is not sent back.
        if (allDeadBosses.Contains(ownerID))
            return;
        allDeadBosses.Add(ownerID);

        if (!isInRoom) return;
        Message message = new Message();
        message.From = Singleton<AccountModel>.instance.loginName;
        message.To = currentRoomId;
        message.Room = currentRoomId;
        message.Type = "boss_death";

        var dict = new Dictionary<string, object>();
        dict.Add("owner", ownerID);

        message.Data = dict;

        Singleton<BackgroundMessageController>.instance.EmitMessage(BackgroundMessageOutTypes.sendRoomMessage, message);
    }

    void BossAwakeHandler(string ownerID, bool isRevived)
    {
        // A woken boss leaves the set so its next death is handled again.
        if (allDeadBosses.Contains(ownerID))
            allDeadBosses.Remove(ownerID);
    }

    [AcceptMessage(BackgroundMessageInTypes.message)]
    [AcceptType("boss_death")]
    void OnBossDeath(BackgroundMessageInTypes type, Message message)
    {
        if (IsMessageFromSelf(message))
            return;

        var dict = message.GetData<Dictionary<string, object>>();
        if (dict.ContainsKey("owner"))
        {
            string ownerID = dict["owner"].ToString();

            // A death already handled locally is not applied twice.
            if (!allDeadBosses.Contains(ownerID))
            {
                allDeadBosses.Add(ownerID);
                Singleton<BossController>.instance.KillBoss(ownerID);
            }
        }
    }

    /// <summary>
    /// Carries no data; each peer calls its own BossController.ReviveAllBosses.
    /// </summary>
    public void ReviveAllBosses()
    {
        if (!isInRoom) return;
        Message message = new Message();
        message.From = Singleton<AccountModel>.instance.loginName;
        message.To = currentRoomId;
        message.Room = currentRoomId;
        message.Type = "boss_revive";

        Singleton<BackgroundMessageController>.instance.EmitMessage(BackgroundMessageOutTypes.sendRoomMessage, message);
    }

    [AcceptMessage(BackgroundMessageInTypes.message)]
    [AcceptType("boss_revive")]
    void OnBossRespawn(BackgroundMessageInTypes type, Message message)
    {
        if (IsMessageFromSelf(message))
            return;

        Singleton<BossController>.instance.ReviveAllBosses();
    }

    /// <summary>
    /// Sent as a JSON string, which OnBossCustomizationChanged deserializes from Data.ToString().
    /// </summary>
    void ChangeCustomizationHandler(BossInfo bossInfo)
    {
        if (!isInRoom) return;

        Message message = new Message();
        message.From = Singleton<AccountModel>.instance.loginName;
        message.To = currentRoomId;
        message.Room = currentRoomId;
        message.Type = "cust_boss";

        var dict = new Dictionary<string, object>();
        dict.AddRange(bossInfo.GetDict());
        message.Data = Json.Serialize(dict);

        Singleton<BackgroundMessageController>.instance.EmitMessage(BackgroundMessageOutTypes.sendRoomMessage, message);
    }

    [AcceptMessage(BackgroundMessageInTypes.message)]
    [AcceptType("cust_boss")]
    void OnBossCustomizationChanged(BackgroundMessageInTypes type, Message message)
    {
        if (IsMessageFromSelf(message) || message.Data == null)
            return;

        var data = MiniJSON.Json.Deserialize(message.Data.ToString()) as Dictionary<string, object>;
        if (data != null)
        {
            BossInfo bossInfo = new BossInfo(data);
            BossScript boss = Singleton<BossController>.instance.GetBoss(message.From);
            // The change is ignored if this peer's boss is not spawned yet; a later init_player
            // spawns it with its customization.
            if (boss != null)
                boss.LoadBossCustomization(bossInfo);
        }
    }

    #endregion
    #region Managing networkPlayers dictionary

    public bool NetworkPlayerExist(string loginName)
    {
        return networkPlayers.ContainsKey(loginName);
    }

    /// <summary>
    /// Creates the player on first lookup, so it is also used just to register a new peer.
    /// </summary>
    public NetworkPlayer GetNetworkPlayer(string loginName)
    {
        if (!networkPlayers.ContainsKey(loginName))
            networkPlayers[loginName] = new NetworkPlayer(loginName);

        return networkPlayers[loginName];
    }
        
    public void RemoveNetworkPlayer(string loginName)
    {
        // The boss removal is requested even for an unknown login; the player object and party
        // entry are removed only for a known one.
        Singleton<BossController>.instance.RemoveBoss(loginName);

        if (networkPlayers.ContainsKey(loginName))
        {
            networkPlayers[loginName].Destroy();
            networkPlayers.Remove(loginName);
            Singleton<FriendsController>.instance.RemoveFriendFromParty(loginName);
        }
    }

    #endregion


    #region Utils

    /// <summary>
    /// Returns a factor that drops as players are added: 1 alone, 0.65 for two, 0.5 for three, 0.35
    /// for four or more.
    /// </summary>
    public float GetMultiplayerNerfAmount()
    {
        float nerfAmount = 1;

        if (playerCount == 2)
            nerfAmount = 0.65f;
        else if (playerCount == 3)
            nerfAmount = 0.5f;
        else if (playerCount >= 4)
            nerfAmount = 0.35f;

        return nerfAmount;
    }

    #endregion
}
