using UnityEngine;
using System.Collections.Generic;

public enum FriendStatus {None = 0, Online, Offline, InParty, PendingWaiting, PendingRecieved}

//Stores all the information about all the friends that are in the friend's list
public class FriendsInfo
{
	public delegate void FriendsInfoUpdatedDelegate(FriendsInfo friendsInfo);
	public static FriendsInfoUpdatedDelegate friendsInfoUpdatedDelegate;
	
	//Getters
	public string loginName {get; private set;}//eg. guest1234, connect to server by this login name.
	public string facebookID {get; private set;}
	public string facebookName {get; private set;}
	public int newChat {get; private set;}
	public int bossTrophies {get; private set;}
	public int level {get; private set;}
	public int bossKills {get; private set;}
	public float bonusEarnRate {get; private set;}
	public int unlockedMaps {get; private set;}
	public int numWeapons {get; private set;}
	public string activePartyInvite {get; private set;}//roomId of room that this friend invited you to join (less than 5 mins old)
	
	/// <summary>
	/// Only confirmed friends count: both pending states and None return false, so Online, Offline
	/// and InParty are the friend states.
	/// </summary>
	public bool isFriend
	{
		get{return (status != FriendStatus.PendingWaiting && status != FriendStatus.PendingRecieved && status != FriendStatus.None);}
	}
	
	public List<ChatMessage> chatList;
	
	/// <summary>
	/// Starts at MinValue so the first LoadExtraFriendInfo call always passes the 20 minute
	/// throttle.
	/// </summary>
	private System.DateTime lastInfoRequest = System.DateTime.MinValue;
	
	public bool didChat;
	private StageID partyInviteStage;
	
	public FriendStatus status;
	
	public FriendsInfo(string loginName, string facebookID, string facebookName, int bossTrophies, FriendStatus status)
	{
		this.loginName = loginName;
		this.facebookID = facebookID;
		this.status = status;
		this.facebookName = FormatFacebookName(facebookName);
		this.bossTrophies = bossTrophies;
		activePartyInvite = string.Empty;
	}

	//Updates values sent from the server
	public void UpdateFriend(string loginName, string facebookID, string facebookName, int bossTrophies, FriendStatus status)
	{
		this.loginName = loginName;
		this.facebookID = facebookID;
		this.facebookName = FormatFacebookName(facebookName);
		this.bossTrophies = bossTrophies;
		this.status = status;
		
		if (friendsInfoUpdatedDelegate != null)
			friendsInfoUpdatedDelegate(this);
	}

	//Send a login_info request to the server
	public void LoadExtraFriendInfo()
	{
		// Throttles login_info requests to one per friend every 20 minutes; calls inside that
		// window do nothing.
		if ((Singleton<GameController>.instance.GetCurrentTimeUTC() - lastInfoRequest).TotalMinutes > 20d)
		{
			lastInfoRequest = Singleton<GameController>.instance.GetCurrentTimeUTC();
			ServerAPI.FriendInfo(loginName, FriendInfoResponse);
		}
	}

	//Updates extra friend information from a login_info request
	public void FriendInfoResponse(ServerResponse result)
	{
		if (result.IsSuccess)
		{
			level = result.GetInt("level");
			bossKills = result.GetInt("boss_kills");
			bonusEarnRate = result.GetFloat("bonus_earn_rate");
			unlockedMaps = result.GetInt("maps_unlocked");
			numWeapons = result.GetInt("weapons");
			
			//Slightly poor hack, since acting on a notification we cannot ensure that friendInfo will be non-null
			if (Singleton<FriendsController>.instance.friendsChatPanel != null && Singleton<FriendsController>.instance.friendsChatPanel.selectedFriend == this)
				Singleton<FriendsController>.instance.friendsChatPanel.UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
		}
	}

	//Adds a chat from the server
	public void AddChat(System.DateTime chatMessageTime, string chatMessageText, string sender)
	{
		//Don't iterate new chat if you're the sender
		if (sender == Singleton<AccountModel>.instance.loginName)
			ChatController.instance.SendChatMessage(loginName, chatMessageText);
		else
			AddNewChat();
		
		if (chatList == null)
			chatList = new List<ChatMessage>();

		ChatMessage chatMessage = new ChatMessage(chatMessageTime, chatMessageText, sender);
		chatList.Add(chatMessage);
		
		if (Singleton<FriendsController>.instance.friendsChatPanel != null)
			Singleton<FriendsController>.instance.friendsChatPanel.AddChatMessage(chatMessage);
	}
	
	//chatString format (without comma, and without semicolon):
	//DateTime(19 chars); whoSentMessage(1 char); //whoSentMessage = 0 means from friend, 1 means from me
	//message(eg. sup)
	//e.g. 2013-05-31T19:07:010mySpecificString
	//Adds a local chat
	public void AddChat(string chatString)
	{
		// Needs 19 date characters, 1 sender flag and at least one message character; anything of
		// 20 characters or fewer is dropped silently.
		if (chatString.Length > 20)
		{
			// DateTime.Parse throws a FormatException if the first 19 characters are not a date,
			// so malformed history aborts the caller.
			System.DateTime chatMessageTime = System.DateTime.Parse(chatString.Substring(0, 19));
			
			string sender = loginName;//default sender = friend
			// Only "1" marks the local player as sender; any other flag character is treated as
			// the friend.
			if (chatString.Substring(19, 1) == "1")//if 1, sent by me
				sender = Singleton<AccountModel>.instance.loginName;
			
			string chatMessageText = chatString.Substring(20);

			if (chatList == null)
				chatList = new List<ChatMessage>();

			ChatMessage chatMessage = new ChatMessage(chatMessageTime, chatMessageText, sender);
			chatList.Add(chatMessage);
			
			if (Singleton<FriendsController>.instance.friendsChatPanel != null)
				Singleton<FriendsController>.instance.friendsChatPanel.AddChatMessage(chatMessage);
		}
	}
	
	//Select a party invite from the notification panel
	public void AddPartyInvite(string roomID, StageID stage)
	{
		activePartyInvite = roomID;
		partyInviteStage = stage;
	}

	public void ClearPartyInvite()
	{
		activePartyInvite = string.Empty;
		partyInviteStage = StageID.None;
	}

	//Terrible func name...
	public bool PartyInviteActive()
	{return !string.IsNullOrEmpty(activePartyInvite);}

	//Called when pressing accept the party invite
	public void AcceptPartyInvite()
	{
		//error checking
		if (string.IsNullOrEmpty(activePartyInvite) || partyInviteStage == StageID.None)
		{
			ClearPartyInvite();
			return;
		}
		// Steps run strictly in order: download the stage, show the loading screen, load the
		// stage, reset weapons, bosses and particles, then join the room. Each step runs only in
		// the callback of the one before.
		Singleton<StageController>.instance.DownloadStage(partyInviteStage, delegate (bool downloadSuccess)
			{
				if (downloadSuccess)
				{
					Singleton<HUD>.instance.ShowLoadingScreen(delegate
						{
							MultiplayerController.instance.UpdateRoomState(RoomState.JoiningFriendly);
							Singleton<StageController>.instance.LoadStage(partyInviteStage, delegate (bool loadSuccess)
								{
									if (loadSuccess)
									{
										Singleton<WeaponController>.instance.ResetWeapons();
										Singleton<BossController>.instance.ResetAllBosses();
										Singleton<StageController>.instance.ClearAllManagedPS();
										Singleton<BossController>.instance.SpawnLastBoss();
										
										//Server request to join room
										MultiplayerController.instance.JoinFriendlyRoom(activePartyInvite, delegate (bool joinSuccess)
										{
											// On success the loading screen stays up; only a
											// failed join hides it and reports the room.
											if (joinSuccess)
												return;
											else
											{
												Singleton<HUD>.instance.HideLoadingScreen(null);
												Singleton<FriendsController>.instance.OnCouldNotJoinRoom(activePartyInvite);
											}
										});
									}
									else
									{
										Singleton<HUD>.instance.HideLoadingScreen(null);
										Singleton<FriendsController>.instance.OnCouldNotJoinRoom(activePartyInvite);
									}
								});
						});
				}
				else
				{
					Singleton<FriendsController>.instance.OnCouldNotJoinRoom(activePartyInvite);//appropriately handles the situation where you're trying to join a room that doesn't exist, and then link you to official server
					
				}
			});
	}
	
	//This changes the orange chat notification indicator on the left hand side of the panel. It does not affect the actual chat notification panel that pops up - this is based on if a chat that comes in belongs to the current conversation
	public void SetNewChat(int newChatValue)
	{
		// Unchanged values return early, so the row and the chat notification are not refreshed
		// twice.
		if (newChatValue == newChat)
			return;
		
		newChat = newChatValue;
		
		//When FriendsPanel is open
		if (Singleton<FriendsController>.instance.friendsPanel != null)
			Singleton<FriendsController>.instance.friendsPanel.UpdateFriendContainer(this);
		
		Singleton<FriendsController>.instance.AddChatNotification(this);
	}

	public void AddNewChat()
	{
		// Unread count grows only while this friend's conversation is not open in the chat panel.
		if (Singleton<FriendsController>.instance.friendsChatPanel == null || Singleton<FriendsController>.instance.friendsChatPanel.selectedFriend != this)
			SetNewChat(newChat + 1);
	}

	public void ClearNewChat()
	{
		SetNewChat(0);
		// Resets the counter first, which still adds a chat notification through SetNewChat when
		// the count was nonzero, then removes that notification.
		Singleton<FriendsController>.instance.RemoveChatNotification(this);
	}

	/// <summary>
	/// Method returns a string made up only of latin letters, numbers, spaces and punctuation. The purpose of this method is to ensure that the UIButton text will appear correctly, without extended characters cutting off in Unity Dynamic Fonts.
	/// </summary>
	public string FormatFacebookName(string name)
	{
		if (name == null)
			return string.Empty;
		
		//Split the name into words; the last word is shortened to its initial
		string[] splitName = name.Split(new char[1] {' '}, System.StringSplitOptions.RemoveEmptyEntries);
		int splitNameLength = splitName.Length;
		string fixedName = string.Empty;
		
		for (int i = 0; i < splitNameLength; i++)
		{
			// The last word is cut to its initial only when it has more than one character and is
			// not the first word.
			if (splitName[i].Length > 1 && i == splitNameLength - 1 && i > 0)
				fixedName += " " + splitName[i].ToCharArray()[0] + ".";
			else
				fixedName += (i > 0 ? " " : "") + splitName[i];
		}
		
		char[] fixedNameCharArray = fixedName.ToCharArray();
		foreach (char c in fixedNameCharArray)
		{
			//Spaces and punctuation such as '.' are allowed as well
			if ('A' > c || c > 'Z') //upper case characters
				if ('a' > c || c > 'z') //lower case characters
					if (!char.IsDigit(c) && //numbers
						char.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.SpaceSeparator  &&
						char.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.OtherPunctuation)
						return string.Empty;
		}
		
		return fixedName;
	}

	//Ascending order function
	public int CompareTo(FriendsInfo compareInfo)
	{
		if (compareInfo == null)
			return 1;
		else if (this == compareInfo)
			return 0;
		
		//1. Player always displayed on top
		if (loginName == Singleton<AccountModel>.instance.loginName) 
			return -1;
		else if (compareInfo.loginName == Singleton<AccountModel>.instance.loginName)
			return 1;

		//2. Invited Friends
		if (Singleton<FriendsController>.instance.IsFriendInParty(loginName))
		{
			if (!Singleton<FriendsController>.instance.IsFriendInParty(compareInfo.loginName))
				return -1;
		}
		else
		{
			if (Singleton<FriendsController>.instance.IsFriendInParty(compareInfo.loginName))
				return 1;
			//3. Friends list next (regardless of whether or not they're online)
			else if (isFriend && !compareInfo.isFriend)
				return -1;
			//or all the pending friend requests and non-friends at the bottom
			else if (!isFriend && compareInfo.isFriend)
				return 1;
			//4. Then separated by who are actually playing online
			else if (status != compareInfo.status)
			{
				// Online, InParty and the pending states rank equally here; only Offline is pushed
				// down, and any other status difference falls through to the name order.
				if (compareInfo.status == FriendStatus.Offline)
					return -1;
				else if (status == FriendStatus.Offline)
					return 1;
			}
		}

		//5. Otherwise, sorted by lexicographic order based on loginName
		return loginName.CompareTo(compareInfo.loginName);
	}

	//Called to create the chatList into a string format which is sent to other players
	//Char count: 20+50(max chat string)
	/// <summary>
	/// Returns the chat list in the format necessary for the server of: yyyy-mm-ddThh:mm:sst, which is exactly 20 characters long. This is then followed by the message, as per each item in chatList, which is less than 50 characters long.
	/// </summary>
	public List<string> GetChatList()
	{
		// Returns null, not an empty list, when there is no history; callers must check for null.
		if (chatList == null || chatList.Count == 0)
			return null;

		List<string> returnValue = new List<string>();

		//Chat history limit: Last 10 chats
		int minChatIndex = 0;
		int chatIndex = chatList.Count;
		// Keeps only the newest 10 messages; with 14 messages, indexes 4 to 13 are sent.
		if (chatIndex > 10)
			minChatIndex = chatIndex - 10;
		
		//Format chats in chronological order (index 0 => chatIndex - 1)
		for (int i = minChatIndex; i < chatIndex; i++)
		{
			ChatMessage chatMessage = chatList[i];
			if (chatMessage != null)
				returnValue.Add(chatMessage.GetChatString());
			else
			{}
		}
		
		return returnValue;
	}

	/// <summary>
	/// Same format as GetChatList, but the whole history with no 10 message limit.
	/// </summary>
	public List<string> GetAllChatList()
	{
		if (chatList == null || chatList.Count == 0)
			return null;
		
		List<string> returnValue = new List<string>();
		
		int minChatIndex = 0;
		int chatIndex = chatList.Count;
		
		//Format chats in chronological order (index 0 => chatIndex - 1)
		for (int i = minChatIndex; i < chatIndex; i++)
		{
			ChatMessage chatMessage = chatList[i];
			if (chatMessage != null)
				returnValue.Add(chatMessage.GetChatString());
			else
			{}
		}
		
		return returnValue;
	}

	public void InviteFriendToParty()
	{
		// Groups can be formed only from the menu; anywhere else an error notification is shown.
		if (Singleton<GameController>.instance.currentGameState == GameState.InGame)
		{
			RoomState roomState = MultiplayerController.instance.roomState;
			if (roomState == RoomState.InFriendly && !MultiplayerController.instance.isRoomFull)
				SendFriendInvite(true);
			else if (roomState == RoomState.SinglePlayer || roomState == RoomState.JoiningRandom || roomState == RoomState.InRandom)
				//this flow ends up sending a chat message to this loginName only if you join a friendly room
				MultiplayerController.instance.JoinFriendlyRoom(null, SendFriendInvite);
		}
		else
			Singleton<NotificationModel>.instance.CreateNotification("ERRROR_GROUP_MAP");
	}

	private void SendFriendInvite(bool canInvite)
	{
		// Sends the invite whatever canInvite holds, including after a failed join.
		ChatController.instance.SendRoomInvite(loginName);
	}
}
