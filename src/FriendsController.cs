/*
 * Keeps the local player's friend roster, pending friend requests, party membership, and friend
 * and party chat in memory, and mirrors changes to the friends panel and the HUD counter. Roster
 * data arrives in two ways: full lists fetched through ServerAPI.FriendList and merged by
 * GetFriendsListSuccessful, and live events from GameController.ChatMessageRecieved, which
 * ChatMessageRecievedHelper routes by message type to the handlers below. Each entry is held in
 * both friendsInfoList and friendsDictionary, keyed by login name, and AddFriend merges a repeated
 * login into the existing object rather than replacing it. Saved chat text and unread counts are
 * staged by LoadSaveDict and applied only by the first successful list fetch, once the entries
 * they belong to exist. UpdateFriend and SortFriendsInfoList do nothing until the panel has been
 * created, while UpdateNewNotification always pushes a total to the HUD.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class FriendsController : Singleton<FriendsController>, ISavable
{
	/// <summary>
	/// Total party size. The local player takes one place, so AddFriendToParty accepts at most
	/// partyCount - 1 codes, which is 2 with the value 3.
	/// </summary>
	public static int partyCount = 3;

	/// <summary>
	/// Roster limit checked by SendFriendRequest and by the "405" error paths. Note that the count
	/// covers every entry in friendsInfoList, including the local player's own entry and party
	/// members kept with status None.
	/// </summary>
	public static int maxFriendCount = 50;

	/// <summary>
	/// Null until ShowFriendsPanel or ShowFriendsChatPanel creates it. Every UI call in this class
	/// checks it first.
	/// </summary>
	public FriendsPanelScript friendsPanel
	{
		get;
		private set;
	}

	/// <summary>
	/// Taken from friendsPanel.chatPanel whenever the panel is created, so it is non-null only
	/// after a panel exists.
	/// </summary>
	public FriendsChatPanelScript friendsChatPanel
	{
		get;
		private set;
	}

	/// <summary>
	/// Holds the same FriendsInfo objects as friendsInfoList, keyed by login name. It is used for
	/// lookups, while the list gives display order.
	/// </summary>
	public Dictionary<string, FriendsInfo> friendsDictionary
	{
		get;
		private set;
	}

	public List<FriendsInfo> friendsInfoList
	{
		get;
		private set;
	}

	public List<FriendsNotification> notificationsList
	{
		get;
		private set;
	}

	/// <summary>
	/// Login name mapped to that friend's unread chat count. It is saved under "chatNotification",
	/// and UpdateNewNotification sums its values into the HUD total.
	/// </summary>
	public Dictionary<string, int> newNotificationDic;

	public List<ChatMessage> partyChatList
	{
		get;
		private set;
	}

	/// <summary>
	/// Unread party chat messages. It is reset to zero when the party chat is opened, when the
	/// party is cleared with its chat, or when the last member leaves.
	/// </summary>
	public int partyChatNotificationCount
	{
		get;
		private set;
	}

	/// <summary>
	/// Staged by LoadSaveDict and read only by OpenSaveFile on the first successful friend-list
	/// fetch.
	/// </summary>
	private Dictionary<string, object> chatMessageSaveDictionary;

	private Dictionary<string, int> chatNotificationSaveDictionary;

	/// <summary>
	/// Login names of the current party members. An entry may belong to someone who is not on the
	/// roster; such players get a FriendsInfo with status None.
	/// </summary>
	private List<string> partyFriendCodes;

	/// <summary>
	/// Set after the first successful list fetch, so saved chats and the self entry are applied
	/// once only.
	/// </summary>
	private bool initialized;

	/// <summary>
	/// Creates every collection before Start or any server callback can touch them. Without this,
	/// the first event handler would hit null lists.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.friendsInfoList = new List<FriendsInfo>();
		this.friendsDictionary = new Dictionary<string, FriendsInfo>();
		this.partyFriendCodes = new List<string>();
		this.notificationsList = new List<FriendsNotification>();
		this.newNotificationDic = new Dictionary<string, int>();
		this.partyChatList = new List<ChatMessage>();
		this.partyChatNotificationCount = 0;
	}

	protected void Start()
	{
		// OnDestroy removes a delegate built from the same method and target, which C# treats as
		// equal, so the subscription is undone.
		Singleton<GameController>.instance.ChatMessageRecieved += new Action<ChatMessageType, string, Message>(this.ChatMessageRecievedHelper);
		if (AccountModel.AccountExists())
		{
			FriendsController.GetFriendList();
		}
	}

	/// <summary>
	/// Fetches the whole roster. Without an account, it shows a prompt that leads to the login
	/// panel, with a callback that calls this method again. On success, the background message
	/// connection is started before the response is merged. On failure, the panel is told to stop
	/// waiting, and an "401" error offers a relogin that retries.
	/// </summary>
	public static void GetFriendList()
	{
		if (!AccountModel.AccountExists())
		{
			Singleton<PanelModel>.instance.CreateConfirmationPanel((PanelScript panelScript) => Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.Login, null, null, delegate
			{
				FriendsController.GetFriendList();
			}, null), null, null, "CREATE_ACCOUNT_FIRST", string.Empty, false);
		}
		else
		{
			ServerAPI.FriendList(delegate(ServerResponse response)
			{
				if (response.IsSuccess)
				{
					BackgroundMessageController.loginCredentials = Singleton<AccountModel>.instance.loginName;
					Singleton<BackgroundMessageController>.instance.Connect();
					Singleton<FriendsController>.instance.GetFriendsListSuccessful(response);
				}
				else
				{
					if (Singleton<FriendsController>.instance.friendsPanel != null)
					{
						Singleton<FriendsController>.instance.friendsPanel.SetConnected();
					}
					if (response.ErrorCode == "401")
					{
						Singleton<PanelModel>.instance.CreateReloginPanel(delegate
						{
							FriendsController.GetFriendList();
						});
					}
					else
					{
						Debug.Log(response.ErrorMessage);
					}
				}
			});
		}
	}

	/// <summary>
	/// Refetches and merges the roster like GetFriendList. It does not reconnect background
	/// messaging and does nothing on failure.
	/// </summary>
	public static void UpdateFriendsList()
	{
		ServerAPI.FriendList(delegate(ServerResponse response)
		{
			if (response.IsSuccess)
			{
				Singleton<FriendsController>.instance.GetFriendsListSuccessful(response);
			}
		});
	}

	private void OnConnectedHelper()
	{
		if (!string.IsNullOrEmpty(Singleton<AccountModel>.instance.loginName))
		{
			if (GameModel.isTestMode)
			{
				Debug.Log("Redownloading friends list");
			}
			FriendsController.GetFriendList();
		}
	}

	private void OnDestroy()
	{
		Singleton<GameController>.instance.ChatMessageRecieved -= new Action<ChatMessageType, string, Message>(this.ChatMessageRecievedHelper);
	}

	/// <summary>
	/// Called when joining a room fails. Any online friend whose active invite points at that room
	/// has the invite cleared. The party and its chat are then dropped, and an alert is shown.
	/// </summary>
	public void OnCouldNotJoinRoom(string roomId)
	{
		List<FriendsInfo> list = this.GetFriendsOnlineList();
		foreach (FriendsInfo current in list)
		{
			if (current.PartyInviteActive() && current.activePartyInvite.Equals(roomId))
			{
				current.ClearPartyInvite();
				this.UpdateFriend(current);
			}
		}
		this.ClearParty(true);
		Singleton<NotificationModel>.instance.CreateNotification(Singleton<LocalizationModel>.instance.GetLocalizedString("MULT_ERROR_JOIN_FAIL"), NotificationType.Alert, false);
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			// Unity's string overload is used for both calls because StopCoroutine(string) only
			// stops coroutines that were started by name.
			base.StopCoroutine("GetFriendsSoon");
		}
		else
		{
			base.StartCoroutine("GetFriendsSoon");
		}
	}

	/// <summary>
	/// Waits one second after the app resumes, then refetches the roster if an account exists.
	/// </summary>
	private IEnumerator GetFriendsSoon()
	{
		yield return new WaitForSeconds(1f);
		if (AccountModel.AccountExists())
		{
			FriendsController.GetFriendList();
		}
		yield break;
	}

	/// <summary>
	/// Puts the local player into the roster as an Online entry, with their boss trophies and, when
	/// logged into Facebook, the current Facebook user id; the name field is left empty. The roster
	/// count and SendFriendRequest's self check therefore see this entry.
	/// </summary>
	public void UpdateSelfInfo()
	{
		string loginName = Singleton<AccountModel>.instance.loginName;
		if (!string.IsNullOrEmpty(loginName))
		{
			string userID = string.Empty;
			if (FacebookController.IsLoggedIn())
			{
				userID = AccessToken.CurrentAccessToken.UserId;
			}
			string text = string.Empty;
			FriendStatus status = FriendStatus.Online;
			FriendsInfo friendsInfo = this.GetFriendsInfo(Singleton<AccountModel>.instance.loginName);
			if (friendsInfo != null)
			{
				friendsInfo.UpdateFriend(loginName, userID, text, (int)Singleton<PlayerModel>.instance.bossTrophies, status);
				this.UpdateFriend(friendsInfo);
			}
			else
			{
				friendsInfo = new FriendsInfo(loginName, userID, text, (int)Singleton<PlayerModel>.instance.bossTrophies, status);
				this.AddFriend(friendsInfo);
			}
		}
	}

	/// <summary>
	/// Merges three server lists in order: "friends" (status parsed from "online"/"party", anything
	/// else Offline), "requests_received" (PendingRecieved) and "requests_send" (PendingWaiting).
	/// Because AddFriend merges by login name, a name found in several lists keeps the status of
	/// the last one. Entries missing from the response stay in the roster.
	/// </summary>
	public void GetFriendsListSuccessful(ServerResponse result)
	{
		List<ServerResponse> serverResponseList = result.GetServerResponseList("friends");
		for (int i = 0; i < serverResponseList.Count; i++)
		{
			ServerResponse serverResponse = serverResponseList[i];
			if (serverResponse != null)
			{
				string @string = serverResponse.GetString("facebook_id");
				string string2 = serverResponse.GetString("facebook_name");
				string string3 = serverResponse.GetString("login_name");
				string string4 = serverResponse.GetString("status");
				int @int = serverResponse.GetInt("boss_trophies");
				FriendStatus status = FriendStatus.Offline;
				if (string4 == "online")
				{
					status = FriendStatus.Online;
				}
				else if (string4 == "party")
				{
					status = FriendStatus.InParty;
				}
				FriendsInfo friendInfo = new FriendsInfo(string3, @string, string2, @int, status);
				this.AddFriend(friendInfo);
			}
		}
		serverResponseList.Clear();
		serverResponseList = result.GetServerResponseList("requests_received");
		for (int j = 0; j < serverResponseList.Count; j++)
		{
			ServerResponse serverResponse2 = serverResponseList[j];
			if (serverResponse2 != null)
			{
				string string5 = serverResponse2.GetString("facebook_id");
				string string6 = serverResponse2.GetString("facebook_name");
				string string7 = serverResponse2.GetString("login_name");
				int int2 = serverResponse2.GetInt("boss_trophies");
				FriendStatus status2 = FriendStatus.PendingRecieved;
				FriendsInfo friendInfo2 = new FriendsInfo(string7, string5, string6, int2, status2);
				this.AddFriend(friendInfo2);
			}
		}
		serverResponseList.Clear();
		serverResponseList = result.GetServerResponseList("requests_send");
		for (int k = 0; k < serverResponseList.Count; k++)
		{
			ServerResponse serverResponse3 = serverResponseList[k];
			if (serverResponse3 != null)
			{
				string string8 = serverResponse3.GetString("facebook_id");
				string string9 = serverResponse3.GetString("facebook_name");
				string string10 = serverResponse3.GetString("login_name");
				int int3 = serverResponse3.GetInt("boss_trophies");
				FriendStatus status3 = FriendStatus.PendingWaiting;
				FriendsInfo friendInfo3 = new FriendsInfo(string10, string8, string9, int3, status3);
				this.AddFriend(friendInfo3);
			}
		}
		// Saved chats are applied only here, after the loops. LoadSavedChats and
		// LoadChatNotifications skip login names that have no entry yet, so loading earlier would
		// drop them.
		if (!this.initialized)
		{
			this.OpenSaveFile();
			this.UpdateSelfInfo();
			this.initialized = true;
		}
		this.SortFriendsInfoList();
	}

	public void SetConnected()
	{
		if (this.friendsPanel != null)
		{
			this.friendsPanel.SetConnected();
		}
	}

	/// <summary>
	/// Guards against a null key, because Dictionary.ContainsKey throws on null. An unknown name
	/// returns null.
	/// </summary>
	public FriendsInfo GetFriendsInfo(string friendID)
	{
		if (friendID != null && this.friendsDictionary.ContainsKey(friendID))
		{
			return this.friendsDictionary[friendID];
		}
		return null;
	}

	/// <summary>
	/// Friends in a party count as online. The result is a new list, so callers may change the
	/// roster while iterating it.
	/// </summary>
	public List<FriendsInfo> GetFriendsOnlineList()
	{
		List<FriendsInfo> list = new List<FriendsInfo>();
		foreach (FriendsInfo current in this.friendsInfoList)
		{
			if (current != null && (current.status == FriendStatus.Online || current.status == FriendStatus.InParty))
			{
				list.Add(current);
			}
		}
		return list;
	}

	public List<string> GetFriendsPendingWaitingList()
	{
		List<string> list = new List<string>();
		foreach (FriendsInfo current in this.friendsInfoList)
		{
			if (current != null && current.status == FriendStatus.PendingWaiting)
			{
				list.Add(current.loginName);
			}
		}
		return list;
	}

	public List<string> GetFriendsPendingRecievedList()
	{
		List<string> list = new List<string>();
		foreach (FriendsInfo current in this.friendsInfoList)
		{
			if (current != null && current.status == FriendStatus.PendingRecieved)
			{
				list.Add(current.loginName);
			}
		}
		return list;
	}

	public void UpdateFriend(string loginName)
	{
		FriendsInfo friendsInfo = this.GetFriendsInfo(loginName);
		this.UpdateFriend(friendsInfo);
	}

	public void UpdateFriend(FriendsInfo updateFriend)
	{
		if (updateFriend != null && this.friendsPanel != null)
		{
			this.friendsPanel.UpdateFriendContainer(updateFriend);
		}
	}

	/// <summary>
	/// HUD total = sum of per-friend unread chats + unread party chat + active party invites +
	/// received requests. Example: {a:2, b:1}, party chat 3, one invite and one received request
	/// gives 2+1+3+1+1 = 8. If newNotificationDic is null, 0 is sent.
	/// </summary>
	public void UpdateNewNotification()
	{
		int num = 0;
		if (this.newNotificationDic != null)
		{
			foreach (KeyValuePair<string, int> current in this.newNotificationDic)
			{
				num += current.Value;
			}
			num += this.partyChatNotificationCount;
			num += this.PartyInvitesAndPendingCount();
		}
		Singleton<HUD>.instance.UpdateMultiplayerCounter(num);
	}

	/// <summary>
	/// A login already present updates the stored object in place and refreshes its container, so
	/// references held elsewhere stay valid. A new login is appended to both collections without a
	/// panel refresh, and callers sort afterwards.
	/// </summary>
	public void AddFriend(FriendsInfo newFriend)
	{
		if (newFriend != null)
		{
			if (this.friendsDictionary.ContainsKey(newFriend.loginName))
			{
				FriendsInfo friendsInfo = this.GetFriendsInfo(newFriend.loginName);
				if (friendsInfo != null)
				{
					friendsInfo.UpdateFriend(newFriend.loginName, newFriend.facebookID, newFriend.facebookName, newFriend.bossTrophies, newFriend.status);
					this.UpdateFriend(friendsInfo);
				}
			}
			else
			{
				this.friendsInfoList.Add(newFriend);
				this.friendsDictionary[newFriend.loginName] = newFriend;
			}
		}
	}

	/// <summary>
	/// A party member is not removed. The entry is kept with status None so the party display still
	/// has their data, and RemoveFriendFromParty or ClearParty deletes it later once the member
	/// leaves.
	/// </summary>
	public void RemoveFriend(string loginName)
	{
		FriendsInfo friendsInfo = this.GetFriendsInfo(loginName);
		if (this.friendsDictionary.ContainsKey(loginName) && this.friendsDictionary[loginName] != null)
		{
			if (!this.IsFriendInParty(loginName))
			{
				this.friendsDictionary.Remove(loginName);
				this.friendsInfoList.Remove(friendsInfo);
				if (this.friendsPanel != null)
				{
					this.friendsPanel.RemoveFriend(loginName);
				}
				if (this.friendsChatPanel != null)
				{
					this.friendsChatPanel.ChangeChatPanelPlayerStatus(loginName);
				}
			}
			else if (friendsInfo != null)
			{
				friendsInfo.status = FriendStatus.None;
				this.UpdateFriend(friendsInfo);
			}
		}
		this.SortFriendsInfoList();
	}

	/// <summary>
	/// Appends a direct message to the sender's chat history. A notification is raised unless that
	/// friend's chat is open, selected and both the panel and chat view are visible. Senders with
	/// no roster entry and messages without a "message" field are dropped.
	/// </summary>
	public void AddFriendChatMessage(string friendID, Message message)
	{
		FriendsInfo friendsInfo = this.GetFriendsInfo(friendID);
		if (friendsInfo != null && message != null)
		{
			AudioController.instance.PlaySound(SoundEnum.Click, null, 1f);
			Dictionary<string, object> data = message.GetData<Dictionary<string, object>>();
			if (data != null && data.ContainsKey("message"))
			{
				string text = data["message"].ToString();
				DateTime timestamp = message.GetTimestamp();
				friendsInfo.AddChat(timestamp, text, friendID);
				if (this.friendsChatPanel == null || this.friendsChatPanel.selectedFriend == null || !(this.friendsChatPanel.selectedFriend.loginName == friendID) || !this.friendsPanel.isVisible || !this.friendsPanel.chatPanelVisible)
				{
					this.AddFriendsNotification(Singleton<GameController>.instance.GetCurrentTimeUTC(), FriendNotificationType.ChatMessage, friendsInfo.loginName, text);
				}
			}
		}
	}

	/// <summary>
	/// Every party message is stored in partyChatList. It is shown at once only if the party chat
	/// is selected. Otherwise it raises a notification tagged "party" and bumps the unread party
	/// count.
	/// </summary>
	public void AddFriendPartyChatMessage(string friendID, Message message)
	{
		FriendsInfo friendsInfo = this.GetFriendsInfo(friendID);
		if (friendsInfo != null && message != null)
		{
			Dictionary<string, object> data = message.GetData<Dictionary<string, object>>();
			if (data != null && data.ContainsKey("message"))
			{
				AudioController.instance.PlaySound(SoundEnum.Click, null, 1f);
				string text = data["message"].ToString();
				DateTime timestamp = message.GetTimestamp();
				ChatMessage newChatMessage = new ChatMessage(timestamp, text, friendID);
				this.AddToPartyChat(newChatMessage);
				if (this.friendsChatPanel != null && this.friendsChatPanel.partySelected)
				{
					this.friendsChatPanel.AddPartyChatMessage(newChatMessage);
				}
				if (this.friendsChatPanel == null || !this.friendsChatPanel.partySelected || !this.friendsPanel.isVisible || !this.friendsPanel.chatPanelVisible)
				{
					this.AddFriendsNotification(Singleton<GameController>.instance.GetCurrentTimeUTC(), FriendNotificationType.ChatMessage, friendsInfo.loginName, text, "party");
					this.AddPartyChatNotification();
				}
			}
		}
	}

	/// <summary>
	/// True for any roster entry, including pending requests, the local player and party members
	/// kept with status None, not only confirmed friends. A null name throws from ContainsKey.
	/// </summary>
	public bool IsFriend(string friendID)
	{
		return this.friendsDictionary.ContainsKey(friendID);
	}

	private void OpenSaveFile()
	{
		this.LoadSavedChats(this.chatMessageSaveDictionary);
		this.LoadChatNotifications(this.chatNotificationSaveDictionary);
	}

	/// <summary>
	/// Each value must be a List&lt;string&gt; of saved lines for a login that is now on the
	/// roster. Other value types and unknown logins are skipped without error.
	/// </summary>
	private void LoadSavedChats(Dictionary<string, object> chatSaveDictionary)
	{
		if (chatSaveDictionary != null)
		{
			foreach (KeyValuePair<string, object> current in chatSaveDictionary)
			{
				FriendsInfo friendsInfo = this.GetFriendsInfo(current.Key);
				if (friendsInfo != null)
				{
					string text = friendsInfo.loginName;
					List<string> list = current.Value as List<string>;
					if (list != null)
					{
						foreach (string text2 in list)
						{
							friendsInfo.AddChat(text2);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Restores each known friend's unread count through SetNewChat, then recomputes the HUD total
	/// once at the end.
	/// </summary>
	private void LoadChatNotifications(Dictionary<string, int> notificationChats)
	{
		if (notificationChats != null)
		{
			foreach (KeyValuePair<string, int> current in notificationChats)
			{
				FriendsInfo friendsInfo = this.GetFriendsInfo(current.Key);
				if (friendsInfo != null)
				{
					friendsInfo.SetNewChat(current.Value);
				}
			}
			this.UpdateNewNotification();
		}
	}

	/// <summary>
	/// Builds the save payload: "chatMessages" maps each login to its chat list, with a later
	/// duplicate login overwriting an earlier one, and "chatNotification" is the live
	/// newNotificationDic.
	/// </summary>
	public SaveDict GetSaveDict()
	{
		SaveDict saveDict = new SaveDict();
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		foreach (FriendsInfo current in this.friendsInfoList)
		{
			if (current != null)
			{
				List<string> chatList = current.GetChatList();
				if (chatList != null)
				{
					if (dictionary.ContainsKey(current.loginName))
					{
						dictionary[current.loginName] = chatList;
					}
					else
					{
						dictionary.Add(current.loginName, chatList);
					}
				}
			}
		}
		saveDict.Add("chatMessages", dictionary);
		saveDict.Add("chatNotification", this.newNotificationDic);
		return saveDict;
	}

	/// <summary>
	/// Only stages the data. It is applied after the next first successful roster fetch, since
	/// OpenSaveFile is the only reader of these fields.
	/// </summary>
	public void LoadSaveDict(SaveDict saveDict)
	{
		this.chatMessageSaveDictionary = saveDict.GetValueOrDefault<Dictionary<string, object>>("chatMessages", null);
		this.chatNotificationSaveDictionary = saveDict.GetValueOrDefault<Dictionary<string, int>>("chatNotification", null);
	}

	/// <summary>
	/// Input is trimmed and lowercased, so " Alice1 " becomes "alice1". Checks run in order: roster
	/// above maxFriendCount (51 or more entries), name shorter than 5 characters, an existing
	/// settled entry (the local player's own Online entry gives the self error), a received request
	/// (accepted instead of sent), an already sent request, and finally a new request.
	/// </summary>
	public void SendFriendRequest(string loginName)
	{
		loginName = loginName.Trim().ToLower();
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		FriendsInfo friendsInfo = Singleton<FriendsController>.instance.GetFriendsInfo(loginName);
		if (Singleton<FriendsController>.instance.friendsInfoList.Count > FriendsController.maxFriendCount)
		{
			Singleton<PanelModel>.instance.CreateAlertPanel(instance.GetLocalizedString("FRIENDS_PANEL_ADD"), instance.GetLocalizedString("ERROR") + ":" + instance.GetLocalizedString("FRIENDS_MAX_FRIENDS_ME"), AlertPanelSize.Normal);
		}
		else if (loginName.Length < 5)
		{
			Singleton<PanelModel>.instance.CreateAlertPanel(instance.GetLocalizedString("FRIENDS_PANEL_ADD"), instance.GetLocalizedString("ERROR") + ":" + instance.GetLocalizedString("INVALID_CODE"), AlertPanelSize.Normal);
		}
		else if (friendsInfo != null && friendsInfo.status != FriendStatus.PendingRecieved && friendsInfo.status != FriendStatus.PendingWaiting && friendsInfo.status != FriendStatus.None)
		{
			if (loginName == Singleton<AccountModel>.instance.loginName)
			{
				Singleton<PanelModel>.instance.CreateAlertPanel(instance.GetLocalizedString("FRIENDS_PANEL_ADD"), instance.GetLocalizedString("ERROR") + ":" + instance.GetLocalizedString("FRIENDS_CANT_ADD_SELF"), AlertPanelSize.Normal);
			}
			else
			{
				Singleton<PanelModel>.instance.CreateAlertPanel(instance.GetLocalizedString("FRIENDS_PANEL_ADD"), instance.GetLocalizedString("ERROR") + ":" + instance.GetLocalizedString("FRIENDS_ALREADY"), AlertPanelSize.Normal);
			}
		}
		else if (friendsInfo != null && friendsInfo.status == FriendStatus.PendingRecieved)
		{
			ServerAPI.FriendAcceptRequest(friendsInfo.loginName, new RequestFinishedDelegate(Singleton<FriendsController>.instance.AddFriendSuccessful));
		}
		else if (friendsInfo != null && friendsInfo.status == FriendStatus.PendingWaiting)
		{
			Singleton<PanelModel>.instance.CreateAlertPanel(instance.GetLocalizedString("FRIENDS_PANEL_ADD"), instance.GetLocalizedString("ERROR") + ":" + instance.GetLocalizedString("FRIENDS_REQUEST_ALREADY"), AlertPanelSize.Normal);
		}
		else
		{
			ServerAPI.FriendRequest(loginName, new RequestFinishedDelegate(Singleton<FriendsController>.instance.RequestFriendSuccessful));
		}
	}

	/// <summary>
	/// The password argument travels with the notification. Game invites pass the stage name here,
	/// and party chat passes "party".
	/// </summary>
	public FriendsNotification AddFriendsNotification(DateTime notificationTime, FriendNotificationType notificationType, string friendID, string message, string password)
	{
		FriendsNotification friendsNotification = new FriendsNotification(notificationTime, notificationType, friendID, message, password);
		Singleton<NotificationModel>.instance.CreateFriendNotification(friendsNotification);
		return friendsNotification;
	}

	public FriendsNotification AddFriendsNotification(DateTime notificationTime, FriendNotificationType notificationType, string friendID, string message)
	{
		return this.AddFriendsNotification(notificationTime, notificationType, friendID, message, string.Empty);
	}

	public FriendsNotification AddFriendsNotification(DateTime notificationTime, FriendNotificationType notificationType, string friendID)
	{
		return this.AddFriendsNotification(notificationTime, notificationType, friendID, string.Empty, string.Empty);
	}

	public void RemoveNotification(FriendsNotification notification)
	{
		if (this.notificationsList.Contains(notification))
		{
			this.notificationsList.Remove(notification);
		}
	}

	private void RemoveLastChat(string user)
	{
		foreach (FriendsNotification current in this.notificationsList)
		{
			if (current.notificationType == FriendNotificationType.ChatMessage && current.loginName == user)
			{
				current.RemoveNotifications();
				break;
			}
		}
	}

	private void RemoveLastGameInvite(string user)
	{
		foreach (FriendsNotification current in this.notificationsList)
		{
			if (current.notificationType == FriendNotificationType.PartyInvite && current.loginName == user)
			{
				current.RemoveNotifications();
				break;
			}
		}
	}

	/// <summary>
	/// Does not count the message while the party chat is selected, since the player is already
	/// reading it.
	/// </summary>
	public void AddPartyChatNotification()
	{
		if (this.friendsChatPanel != null && this.friendsChatPanel.partySelected)
		{
			return;
		}
		this.partyChatNotificationCount++;
		this.UpdateNewNotification();
		if (this.friendsPanel != null)
		{
			this.friendsPanel.UpdatePartyChatCount();
		}
	}

	public void RemovePartyChatNotification()
	{
		this.partyChatNotificationCount = 0;
		this.UpdateNewNotification();
		if (this.friendsPanel != null)
		{
			this.friendsPanel.UpdatePartyChatCount();
		}
	}

	/// <summary>
	/// Mirrors the friend's newChat count into newNotificationDic. A count of zero or less removes
	/// the key, so the HUD sum never includes stale zeros.
	/// </summary>
	public void AddChatNotification(FriendsInfo friendInfo)
	{
		if (friendInfo.newChat > 0)
		{
			this.newNotificationDic[friendInfo.loginName] = friendInfo.newChat;
			this.UpdateNewNotification();
		}
		else
		{
			this.RemoveChatNotification(friendInfo);
		}
	}

	public void RemoveChatNotification(FriendsInfo friendInfo)
	{
		if (this.newNotificationDic.ContainsKey(friendInfo.loginName))
		{
			this.newNotificationDic.Remove(friendInfo.loginName);
			this.UpdateNewNotification();
		}
	}

	/// <summary>
	/// Refuses additions once partyFriendCodes reaches partyCount - 1 or holds the name already.
	/// The first member added clears every pending party invite. A player not on the roster is
	/// added with status None from friendInfoDic. When the party becomes full, each online friend's
	/// container is redrawn.
	/// </summary>
	public void AddFriendToParty(string loginName, Dictionary<string, object> friendInfoDic)
	{
		if (this.partyFriendCodes.Count >= FriendsController.partyCount - 1)
		{
			Debug.LogError("party is full");
		}
		else if (this.partyFriendCodes.Contains(loginName))
		{
			Debug.LogError("friend already in party");
		}
		else
		{
			if (this.partyFriendCodes.Count == 0)
			{
				this.ClearPartyInvites();
			}
			this.partyFriendCodes.Add(loginName);
			if (loginName != Singleton<AccountModel>.instance.loginName)
			{
				FriendsInfo friendsInfo = this.GetFriendsInfo(loginName);
				if (friendsInfo != null)
				{
					Singleton<FriendsController>.instance.UpdateFriend(loginName);
				}
				else
				{
					this.AddPartyFriend(loginName, friendInfoDic);
				}
			}
			if (this.partyFriendCodes.Count >= FriendsController.partyCount - 1)
			{
				this.UpdateOnlineFriends();
			}
			this.SortFriendsInfoList();
		}
	}

	/// <summary>
	/// Needs all three keys. int.Parse throws FormatException if "boss_trophies" is not a whole
	/// number.
	/// </summary>
	private void AddPartyFriend(string loginName, Dictionary<string, object> friendInfoDic)
	{
		if (friendInfoDic != null && friendInfoDic.ContainsKey("facebook_id") && friendInfoDic.ContainsKey("facebook_name") && friendInfoDic.ContainsKey("boss_trophies"))
		{
			string userID = friendInfoDic["facebook_id"].ToString();
			string name = friendInfoDic["facebook_name"].ToString();
			int trophies = int.Parse(friendInfoDic["boss_trophies"].ToString());
			FriendsInfo friendInfo = new FriendsInfo(loginName, userID, name, trophies, FriendStatus.None);
			this.AddFriend(friendInfo);
		}
		else
		{
			Debug.LogError("No info on party friend: " + loginName);
		}
	}

	private void UpdateOnlineFriends()
	{
		List<FriendsInfo> list = this.GetFriendsOnlineList();
		for (int i = 0; i < list.Count; i++)
		{
			this.UpdateFriend(list[i]);
		}
	}

	/// <summary>
	/// The code is removed before RemoveFriend is called. Otherwise RemoveFriend would still see
	/// the member in the party and only reset the status to None instead of deleting a status-None
	/// entry. When the party is empty, party chat and its unread count are discarded.
	/// </summary>
	public void RemoveFriendFromParty(string loginName)
	{
		if (this.partyFriendCodes.Contains(loginName))
		{
			this.partyFriendCodes.Remove(loginName);
			FriendsInfo friendsInfo = this.GetFriendsInfo(loginName);
			if (friendsInfo != null && friendsInfo.status == FriendStatus.None)
			{
				this.RemoveFriend(loginName);
			}
			else
			{
				Singleton<FriendsController>.instance.UpdateFriend(loginName);
				this.SortFriendsInfoList();
			}
			this.UpdateOnlineFriends();
			if (this.partyFriendCodes.Count <= 0)
			{
				this.partyChatList.Clear();
				this.partyChatNotificationCount = 0;
				this.UpdateNewNotification();
			}
		}
		else
		{
			Debug.LogError("friend not in party");
		}
	}

	/// <summary>
	/// Returns the live list, not a copy, so a caller that changes it changes the party itself.
	/// </summary>
	public List<string> GetPartyList()
	{
		return this.partyFriendCodes;
	}

	public void AddToPartyChat(ChatMessage newChatMessage)
	{
		if (newChatMessage != null)
		{
			this.partyChatList.Add(newChatMessage);
		}
	}

	/// <summary>
	/// Iterates a copied array so the loop is unaffected by anything that changes partyFriendCodes
	/// during the panel updates.
	/// </summary>
	public void UpdatePartyHost()
	{
		string[] array = new string[this.partyFriendCodes.Count];
		this.partyFriendCodes.CopyTo(array);
		string[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			string loginName = array2[i];
			Singleton<FriendsController>.instance.UpdateFriend(loginName);
		}
	}

	/// <summary>
	/// The codes are cleared before the loop so each RemoveFriend call sees the member as out of
	/// the party and deletes entries with status None. Each member's boss is also removed. When
	/// clearChat is false, party chat survives, but the HUD total is still recomputed.
	/// </summary>
	public void ClearParty(bool clearChat)
	{
		if (this.GetPartyCount() > 0)
		{
			string[] array = new string[this.partyFriendCodes.Count];
			this.partyFriendCodes.CopyTo(array);
			this.partyFriendCodes.Clear();
			string[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				string text = array2[i];
				Singleton<BossController>.instance.RemoveBoss(text);
				FriendsInfo friendsInfo = this.GetFriendsInfo(text);
				if (friendsInfo != null && friendsInfo.status == FriendStatus.None)
				{
					this.RemoveFriend(text);
				}
				else
				{
					Singleton<FriendsController>.instance.UpdateFriend(text);
				}
			}
			this.UpdateOnlineFriends();
			Singleton<FriendsController>.instance.SortFriendsInfoList();
		}
		if (clearChat)
		{
			this.partyChatList.Clear();
			this.partyChatNotificationCount = 0;
		}
		this.UpdateNewNotification();
	}

	public bool IsFriendInParty(string loginName)
	{
		return this.partyFriendCodes.Contains(loginName);
	}

	public int GetPartyCount()
	{
		return this.partyFriendCodes.Count;
	}

	public void ClearPartyInvites()
	{
		for (int i = 0; i < this.friendsInfoList.Count; i++)
		{
			FriendsInfo friendsInfo = this.friendsInfoList[i];
			if (friendsInfo != null && friendsInfo.PartyInviteActive())
			{
				friendsInfo.ClearPartyInvite();
				this.UpdateFriend(friendsInfo);
			}
		}
		this.UpdateNewNotification();
	}

	public bool ActivePartyInvitesOrFriendRequests()
	{
		for (int i = 0; i < this.friendsInfoList.Count; i++)
		{
			FriendsInfo friendsInfo = this.friendsInfoList[i];
			if (friendsInfo != null && (friendsInfo.PartyInviteActive() || friendsInfo.status == FriendStatus.PendingRecieved))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Unlike ActivePartyInvitesOrFriendRequests, this counts rather than stopping at the first
	/// hit. A friend with both an active invite and a received request adds 2.
	/// </summary>
	public int PartyInvitesAndPendingCount()
	{
		int num = 0;
		for (int i = 0; i < this.friendsInfoList.Count; i++)
		{
			FriendsInfo friendsInfo = this.friendsInfoList[i];
			if (friendsInfo != null)
			{
				if (friendsInfo.PartyInviteActive())
				{
					num++;
				}
				if (friendsInfo.status == FriendStatus.PendingRecieved)
				{
					num++;
				}
			}
		}
		return num;
	}

	public void ChatMessageReceivedHelper(string sender, Message message)
	{
		if (message != null)
		{
			this.AddFriendChatMessage(sender, message);
		}
	}

	/// <summary>
	/// The room id goes in as the notification message and the stage name as its password. The
	/// invite is stored on the sender's entry when one exists. UpdateFriend tolerates the null
	/// entry of an unknown sender.
	/// </summary>
	public void GameInviteReceivedHelper(string sender, string room, StageID stage, Message m)
	{
		AudioController.instance.PlaySound(SoundEnum.Click, null, 1f);
		this.AddFriendsNotification(Singleton<GameController>.instance.GetCurrentTimeUTC(), FriendNotificationType.PartyInvite, sender, room, stage.ToString());
		FriendsInfo friendsInfo = this.GetFriendsInfo(sender);
		if (friendsInfo != null)
		{
			friendsInfo.AddPartyInvite(room, stage);
		}
		this.UpdateFriend(friendsInfo);
		this.UpdateNewNotification();
	}

	/// <summary>
	/// A request from a login already on the roster merges into that entry with status
	/// PendingRecieved. A notification is raised every time data is present.
	/// </summary>
	public void FriendRequestReceivedHelper(string sender, Message message)
	{
		Dictionary<string, object> data = message.GetData<Dictionary<string, object>>();
		if (data != null)
		{
			AudioController.instance.PlaySound(SoundEnum.Click, null, 1f);
			string stringFromDict = Utils.GetStringFromDict("facebook_id", data);
			string stringFromDict2 = Utils.GetStringFromDict("facebook_name", data);
			int intFromDict = Utils.GetIntFromDict("boss_trophies", data, 0);
			FriendStatus status = FriendStatus.PendingRecieved;
			FriendsInfo friendInfo = new FriendsInfo(sender, stringFromDict, stringFromDict2, intFromDict, status);
			this.AddFriend(friendInfo);
			this.SortFriendsInfoList();
			this.AddFriendsNotification(Singleton<GameController>.instance.GetCurrentTimeUTC(), FriendNotificationType.FriendRequest, sender);
			this.UpdateNewNotification();
		}
	}

	/// <summary>
	/// Status is parsed as elsewhere, with Offline as the default. An existing entry goes through
	/// FriendStatusUpdateHandler, and a new one is created. The entry is looked up again afterwards
	/// so the "[XXX]" placeholder in the message gets the stored login name.
	/// </summary>
	public void FriendRequestAddedHelper(string sender, Message message)
	{
		Dictionary<string, object> data = message.GetData<Dictionary<string, object>>();
		if (data != null)
		{
			string stringFromDict = Utils.GetStringFromDict("status", data);
			FriendStatus friendStatus = FriendStatus.Offline;
			if (stringFromDict == "online")
			{
				friendStatus = FriendStatus.Online;
			}
			else if (stringFromDict == "party")
			{
				friendStatus = FriendStatus.InParty;
			}
			FriendsInfo friendsInfo = this.GetFriendsInfo(sender);
			if (friendsInfo != null)
			{
				this.FriendStatusUpdateHandler(friendsInfo.loginName, friendStatus);
			}
			else
			{
				string facebookID = Utils.GetStringFromDict ("facebook_id", data);
				string facebookName = Utils.GetStringFromDict ("facebook_name", data);
				int bossTrophies = Utils.GetIntFromDict ("boss_trophies", data, 0);
				FriendsInfo friendInfo = new FriendsInfo (sender,
					facebookID,
					facebookName,
					bossTrophies, 
					friendStatus);
				this.AddFriend(friendInfo);
				this.SortFriendsInfoList();
			}
			friendsInfo = this.GetFriendsInfo(sender);
			string text = Singleton<LocalizationModel>.instance.GetLocalizedString("NEW_FRIEND_MSG");
			text = Utils.ReplaceStringInString(text, "[XXX]", friendsInfo.loginName);
			Singleton<NotificationModel>.instance.CreateNotification(text);
			this.UpdateNewNotification();
		}
	}

	public void FriendRemovedHelper(string sender, Message message)
	{
		this.RemoveFriend(sender);
	}

	/// <summary>
	/// Callback for accepting a request. When "added" is true, the status is applied only if the
	/// entry is not already marked as a friend. When it is false, the entry is removed. A login
	/// with no entry leaves everything unchanged.
	/// </summary>
	public void AddFriendSuccessful(ServerResponse result)
	{
		if (result.IsSuccess)
		{
			string @string = result.GetString("login_name");
			FriendsInfo friendsInfo = this.GetFriendsInfo(@string);
			if (friendsInfo != null)
			{
				if (result.GetBool("added", false))
				{
					string string2 = result.GetString("friend_status");
					FriendStatus status = FriendStatus.Offline;
					if (string2 == "online")
					{
						status = FriendStatus.Online;
					}
					else if (string2 == "party")
					{
						status = FriendStatus.InParty;
					}
					if (!friendsInfo.isFriend)
					{
						this.FriendStatusUpdateHandler(friendsInfo.loginName, status);
					}
				}
				else
				{
					this.RemoveFriend(@string);
				}
				this.UpdateNewNotification();
			}
		}
	}

	/// <summary>
	/// Handles only "405". The alert depends on whether this roster has reached maxFriendCount or
	/// the other player's is full. sender must be the login name as a string, and that entry is
	/// then removed.
	/// </summary>
	public void AddFriendsFail(string errorCode, string errorMsg, Dictionary<string, object> result, object sender)
	{
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		if (errorCode == "405")
		{
			if (this.friendsInfoList.Count >= FriendsController.maxFriendCount)
			{
				Singleton<PanelModel>.instance.CreateAlertPanel(instance.GetLocalizedString("FRIENDS_PANEL_ADD"), instance.GetLocalizedString("FRIENDS_MAX_FRIENDS_ME"), AlertPanelSize.Normal);
			}
			else
			{
				string text = instance.GetLocalizedString("FRIENDS_MAX_FRIENDS");
				string text2 = (string)sender;
				FriendsInfo friendsInfo = this.GetFriendsInfo(text2);
				if (friendsInfo != null)
				{
					text = Utils.ReplaceStringInString(text, "[XXX]", friendsInfo.loginName);
				}
				Singleton<PanelModel>.instance.CreateAlertPanel(instance.GetLocalizedString("FRIENDS_PANEL_ADD"), text, AlertPanelSize.Normal);
			}
			this.RemoveFriend((string)sender);
		}
	}

	public void RemoveFriendSuccessful(ServerResponse result)
	{
		if (result.IsSuccess)
		{
			string @string = result.GetString("login_name");
			this.RemoveFriend(@string);
			if (this.friendsPanel != null)
			{
				this.friendsPanel.HideFriendsChatPanel();
			}
		}
	}

	/// <summary>
	/// On success, a party member kept with status None becomes PendingWaiting, and an unknown
	/// login gets a new PendingWaiting entry. On failure, each error code shows its own alert, but
	/// only when the response includes a "friend" object; "404" uses the login name as both title
	/// and body.
	/// </summary>
	public void RequestFriendSuccessful(ServerResponse result)
	{
		if (result.IsSuccess)
		{
			ServerResponse serverResponse = result.GetServerResponse("friend");
			if (serverResponse != null)
			{
				string @string = serverResponse.GetString("login_name");
				if (this.IsFriend(@string))
				{
					FriendsInfo friendsInfo = this.GetFriendsInfo(@string);
					if (friendsInfo != null && friendsInfo.status == FriendStatus.None)
					{
						friendsInfo.status = FriendStatus.PendingWaiting;
						this.UpdateFriend(friendsInfo);
					}
				}
				else
				{
					string string2 = serverResponse.GetString("facebook_id");
					string string3 = serverResponse.GetString("facebook_name");
					int @int = serverResponse.GetInt("boss_trophies");
					FriendStatus status = FriendStatus.PendingWaiting;
					if (this.friendsDictionary.ContainsKey(@string))
					{
						return;
					}
					FriendsInfo friendInfo = new FriendsInfo(@string, string2, string3, @int, status);
					this.AddFriend(friendInfo);
				}
			}
			this.SortFriendsInfoList();
		}
		else
		{
			ServerResponse serverResponse2 = result.GetServerResponse("friend");
			if (serverResponse2 != null)
			{
				LocalizationModel instance = Singleton<LocalizationModel>.instance;
				if (result.ErrorCode == "404")
				{
					Singleton<PanelModel>.instance.CreateAlertPanel(serverResponse2.GetString("login_name"), serverResponse2.GetString("login_name"), AlertPanelSize.Normal);
				}
				else if (result.ErrorCode == "403")
				{
					Singleton<PanelModel>.instance.CreateAlertPanel(instance.GetLocalizedString("FRIENDS_PANEL_ADD"), instance.GetLocalizedString("FRIEND_IS_BLOCKED"), AlertPanelSize.Normal);
				}
				else if (result.ErrorCode == "405")
				{
					if (this.friendsInfoList.Count >= FriendsController.maxFriendCount)
					{
						Singleton<PanelModel>.instance.CreateAlertPanel(instance.GetLocalizedString("FRIENDS_PANEL_ADD"), instance.GetLocalizedString("FRIENDS_MAX_FRIENDS_ME"), AlertPanelSize.Normal);
					}
					else
					{
						string text = instance.GetLocalizedString("FRIENDS_MAX_FRIENDS");
						string @string2 = serverResponse2.GetString("login_name");
						FriendsInfo friendsInfo2 = this.GetFriendsInfo(@string2);
						if (friendsInfo2 != null)
						{
							text = Utils.ReplaceStringInString(text, "[XXX]", friendsInfo2.loginName);
						}
						Singleton<PanelModel>.instance.CreateAlertPanel(instance.GetLocalizedString("FRIENDS_PANEL_ADD"), text, AlertPanelSize.Normal);
					}
				}
				else if (result.ErrorCode == "409")
				{
					Singleton<PanelModel>.instance.CreateAlertPanel(instance.GetLocalizedString("FRIENDS_PANEL_ADD"), instance.GetLocalizedString("FRIENDS_ALREADY"), AlertPanelSize.Normal);
				}
			}
		}
	}

	/// <summary>
	/// Routes each live message type to its handler. Types not listed here are ignored.
	/// </summary>
	public void ChatMessageRecievedHelper(ChatMessageType messageType, string sender, Message message)
	{
		if (messageType == ChatMessageType.DirectMessage)
		{
			this.AddFriendChatMessage(sender, message);
		}
		else if (messageType == ChatMessageType.RoomMessage)
		{
			this.AddFriendPartyChatMessage(sender, message);
		}
		else if (messageType == ChatMessageType.FriendRequest)
		{
			this.FriendRequestReceivedHelper(sender, message);
		}
		else if (messageType == ChatMessageType.FriendRemoved)
		{
			this.FriendRemovedHelper(sender, message);
		}
		else if (messageType == ChatMessageType.FriendAdded)
		{
			this.FriendRequestAddedHelper(sender, message);
		}
		else if (messageType == ChatMessageType.StatusUpdate)
		{
			// Any status-update subtype not matched below leaves status at Offline.
			FriendStatus status = FriendStatus.Offline;
			if (message.Type.Equals("friend_join_room"))
			{
				status = FriendStatus.InParty;
			}
			else if (message.Type.Equals("friend_leave_room"))
			{
				string from = message.From;
				FriendsInfo friendsInfo = Singleton<FriendsController>.instance.GetFriendsInfo(from);
				// A friend already marked Offline who leaves a room stays Offline instead of being
				// shown as Online.
				if (friendsInfo != null && friendsInfo.status == FriendStatus.Offline)
				{
					return;
				}
				status = FriendStatus.Online;
			}
			else if (message.Type.Equals("friend_online"))
			{
				status = FriendStatus.Online;
			}
			else if (message.Type.Equals("friend_offline"))
			{
				status = FriendStatus.Offline;
			}
			this.FriendStatusUpdateHandler(sender, status);
		}
		else if (messageType == ChatMessageType.GameInvite)
		{
			StageID stage = StageID.None;
			Dictionary<string, object> data = message.GetData<Dictionary<string, object>>();
			if (data != null && data.ContainsKey("stage"))
			{
				// The stage defaults to StageID.None when the data has no "stage" field.
				stage = (StageID)Utils.GetEnum(typeof(StageID), data["stage"].ToString());
			}
			this.GameInviteReceivedHelper(sender, message.Room, stage, message);
		}
		else if (messageType == ChatMessageType.FriendInfoUpdated)
		{
			this.FriendInfoUpdatedHelper(sender, message);
		}
	}

	/// <summary>
	/// Acts only when the status really changes, so repeated events cause no redraw or resort.
	/// Going Offline also clears the friend's party invite and recomputes the HUD total.
	/// </summary>
	public void FriendStatusUpdateHandler(string user, FriendStatus status)
	{
		FriendsInfo friendsInfo = this.GetFriendsInfo(user);
		if (friendsInfo != null && friendsInfo.status != status)
		{
			friendsInfo.status = status;
			if (status == FriendStatus.Offline)
			{
				friendsInfo.ClearPartyInvite();
				this.UpdateNewNotification();
			}
			this.UpdateFriend(friendsInfo);
			if (this.friendsChatPanel != null)
			{
				this.friendsChatPanel.ChangeChatPanelPlayerStatus(user);
			}
			this.SortFriendsInfoList();
		}
	}

	public void FriendDeletedHelper(string user)
	{
		this.RemoveFriend(user);
	}

	public void FriendInfoUpdatedHelper(string sender, Message message)
	{
		FriendsInfo friendsInfo = this.GetFriendsInfo(sender);
		if (friendsInfo != null)
		{
			Dictionary<string, object> data = message.GetData<Dictionary<string, object>>();
			// The "name" field replaces loginName in UpdateFriend. The dictionary key follows the
			// new name.
			string oldLoginName = friendsInfo.loginName;
			string stringFromDict = Utils.GetStringFromDict("name", data);
			string stringFromDict2 = Utils.GetStringFromDict("facebook_id", data);
			string stringFromDict3 = Utils.GetStringFromDict("facebook_name", data);
			int intFromDict = Utils.GetIntFromDict("boss_trophies", data, 0);
			friendsInfo.UpdateFriend(stringFromDict, stringFromDict2, stringFromDict3, intFromDict, friendsInfo.status);
			// Rekeys only for a non-empty changed name. Example: "bob" becomes "bobby", so key
			// "bob" is dropped and "bobby" points to the same object. The list already holds that
			// object and needs no change.
			if (!string.IsNullOrEmpty(friendsInfo.loginName) && friendsInfo.loginName != oldLoginName)
			{
				this.friendsDictionary.Remove(oldLoginName);
				this.friendsDictionary[friendsInfo.loginName] = friendsInfo;
			}
			Singleton<FriendsController>.instance.UpdateFriend(friendsInfo);
		}
	}

	/// <summary>
	/// Sorts only while the panel is visible, using FriendsInfo.CompareTo. A hidden panel is
	/// flagged with needToResort instead. With no panel, nothing happens.
	/// </summary>
	public void SortFriendsInfoList()
	{
		if (this.friendsPanel != null)
		{
			if (this.friendsPanel.isVisible)
			{
				this.friendsInfoList.Sort((FriendsInfo x, FriendsInfo y) => x.CompareTo(y));
				this.friendsPanel.ReorderFriendsList();
			}
			else
			{
				this.friendsPanel.needToResort = true;
			}
		}
	}

	public void ShowFriendsPanelWrapper()
	{
		this.ShowFriendsPanel(true);
	}

	/// <summary>
	/// The first call only creates the panel and does not toggle or slide it. Later calls toggle
	/// it, or slide it in when toggle is false.
	/// </summary>
	public void ShowFriendsPanel(bool toggle = true)
	{
		if (this.friendsPanel != null)
		{
			if (toggle)
			{
				this.friendsPanel.ToggleButtonHandler();
			}
			else
			{
				this.friendsPanel.MovePanelIn();
			}
		}
		else
		{
			this.friendsPanel = Singleton<PanelModel>.instance.CreateFriendPanel();
			if (this.friendsPanel != null)
			{
				this.friendsChatPanel = this.friendsPanel.chatPanel;
			}
		}
		this.UpdateNewNotification();
	}

	/// <summary>
	/// Creates the panel if needed, then opens either the party chat or the chat with chatFriend.
	/// </summary>
	public void ShowFriendsChatPanel(bool isParty, FriendsInfo chatFriend = null)
	{
		if (this.friendsPanel == null)
		{
			this.friendsPanel = Singleton<PanelModel>.instance.CreateFriendPanel();
		}
		if (this.friendsPanel != null)
		{
			this.friendsChatPanel = this.friendsPanel.chatPanel;
			if (isParty)
			{
				this.friendsPanel.ShowFriendsChatPanelParty();
			}
			else
			{
				this.friendsPanel.ShowFriendsChatPanel(chatFriend);
			}
		}
	}
}
