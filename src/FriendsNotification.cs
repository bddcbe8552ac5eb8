/*
 * Holds one entry for the notifications panel, with all values set once by the constructor and
 * read-only afterwards; removal is handed off to the FriendsController singleton.
 */
using UnityEngine;

//Enums
public enum FriendNotificationType
{
	FriendRequest,
	PartyInvite,
	ChatMessage
}

//Stores all the information for all the notifications that will be displayed in the Notifications Panel
public class FriendsNotification 
{
	public System.DateTime notificationTime { get; private set; }
	public FriendNotificationType notificationType {get; private set; }
	public string loginName {get; private set; }
	public string chatMessage {get; private set; }
	public string password  {get; private set; }
	
	public FriendsNotification(System.DateTime notificationTime, FriendNotificationType notificationType, string loginName, string chatMessage, string password)
	{
		this.notificationTime = notificationTime;
		this.notificationType = notificationType;
		this.loginName = loginName;
		this.chatMessage = chatMessage;
		this.password = password;
	}
	
	/// <summary>
	/// Passes this exact instance to FriendsController, so removal depends on that controller
	/// matching the object itself.
	/// </summary>
	public void RemoveNotifications()
	{
		Singleton<FriendsController>.instance.RemoveNotification(this);
	}
	
	public void PrintNotification()
	{
		// The log line leaves out the password value.
		Debug.Log (notificationType + ", "+ notificationTime + " , " + loginName + ", " + chatMessage);
	}
}
