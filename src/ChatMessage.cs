/*
 * Immutable record of one chat line's time, text and sender.
 */
using System;

public class ChatMessage
{
	public DateTime chatMessageTime { get; private set; }

	public string chatMessageText { get; private set; }

	public string sender { get; private set; }

	public ChatMessage(DateTime chatMessageTime, string chatMessageText, string sender)
	{
		this.chatMessageTime = chatMessageTime;
		this.chatMessageText = chatMessageText;
		this.sender = sender;
	}

	/// <summary>
	/// Serialises as the time string, then "1" if the local user sent it or "0" otherwise, then the
	/// text, with no separators between them.
	/// </summary>
	public string GetChatString()
	{
		if (sender == Singleton<AccountModel>.instance.loginName)
		{
			DateTime dateTime = chatMessageTime;
			return dateTime.ToString() + "1" + chatMessageText;
		}
		return chatMessageTime.ToString() + "0" + chatMessageText;
	}
}
