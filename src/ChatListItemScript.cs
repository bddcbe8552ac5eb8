/*
 * Shows one chat line with a coloured sender name and a relative age label beneath it, refreshed
 * every 60 seconds. SetText must run first, because it stores the message time and builds the text
 * that UpdateTime appends the age to.
 */
using System;
using System.Collections;
using UnityEngine;

public class ChatListItemScript : MonoBehaviour
{
	public tk2dTextMesh containerText;

	public UIButton containerButton;

	private DateTime messageTime;

	private string messageString;

	private void Start()
	{
	}

	public void SetText(ChatMessage message)
	{
		messageTime = message.chatMessageTime;
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		instance.SetFont(containerText);
		if (message.sender != Singleton<AccountModel>.instance.loginName)
		{
			messageString = GameConstants.COLOR_YELLOW_HEX;
		}
		else
		{
			messageString = GameConstants.COLOR_TEAL_HEX;
		}
		// The colour prefix is yellow for other senders and teal for the local user. It is
		// followed by the name, a colon and a fixed colour tag, then the message body.
		messageString = messageString + message.sender + ":^Cffffffff" + message.chatMessageText;
		if (containerButton != null)
		{
			// A placeholder date line is measured together with the text, so the button is tall
			// enough for the age line UpdateTime adds, plus 0.1 of padding.
			containerButton.height = containerText.GetEstimatedMeshBoundsForString(messageString + '\n' + "00/00/0000").size.y + 0.1f;
		}
		StartCoroutine(UpdateTime());
	}

	public IEnumerator UpdateTime()
	{
		DateTime now = Singleton<GameController>.instance.GetCurrentTimeUTC();
		TimeSpan sinceUpdate = now - messageTime;
		string timeString = Singleton<LocalizationModel>.instance.GetLocalizedString("TIME_AGO");
		// Under a minute shows NOW, and under an hour shows rounded minutes: 100 seconds is 1.67
		// minutes and gives 2m. Under a day shows rounded hours, and anything older shows
		// month/day/year.
		if (sinceUpdate.TotalMinutes < 1.0)
		{
			timeString = Singleton<LocalizationModel>.instance.GetLocalizedString("NOW");
		}
		else if (sinceUpdate.TotalHours < 1.0)
		{
			timeString = Utils.ReplaceStringInString(timeString, "[XXX]", Mathf.RoundToInt((float)sinceUpdate.TotalMinutes) + "m");
		}
		else if (sinceUpdate.TotalDays < 1.0)
		{
			timeString = Utils.ReplaceStringInString(timeString, "[XXX]", Mathf.RoundToInt((float)sinceUpdate.TotalHours) + "h");
		}
		else
		{
			timeString = messageTime.Month + "/" + messageTime.Day + "/" + messageTime.Year;
		}
		containerText.text = messageString + '\n' + "(" + timeString + ")";
		yield return new WaitForSeconds(60f);
		StartCoroutine(UpdateTime());
	}
}
