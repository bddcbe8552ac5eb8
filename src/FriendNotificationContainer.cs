/*
 * Pop-up for friend events. SetUpNotification writes the friend's name in yellow followed by a
 * friend request, chat or party text, and the yes button opens the friends panel or the matching
 * chat. When the notification or the friend's info is missing, it marks itself done and fades out
 * in 0.1 seconds. FadeAndDestroySoon waits, then fades the text, background and button before
 * reporting itself done.
 */
using System.Collections;
using UnityEngine;

public class FriendNotificationContainer : CenterNotificationContainer
{
	public tk2dUIItem yesButton;

	private FriendsNotification containerNotification;

	public int maxDescriptionLength = 48;

	private string nameColour = string.Empty;

	private string textcolour = "^Cffffffff";

	private void Start()
	{
		yesButton.OnClick += YesButtonPressedHandler;
		// orthographicSize times aspect is half the view width, so the button sits one unit in
		// from the right edge; size 5 and aspect 1.5 give x 6.5.
		float num = Singleton<HUD>.instance.hudCamera.orthographicSize * Singleton<HUD>.instance.hudCamera.aspect - 1f;
		yesButton.transform.localPosition = new Vector3(num, yesButton.transform.localPosition.y, yesButton.transform.localPosition.z);
	}

	public void SetUpNotification(FriendsNotification notification)
	{
		if (notification != null)
		{
			containerNotification = notification;
			FriendsInfo friendsInfo = Singleton<FriendsController>.instance.GetFriendsInfo(containerNotification.loginName);
			// Only notifications from a known friend are shown; an unknown login name takes the
			// same fade-out path as a null notification.
			if (friendsInfo != null)
			{
				LocalizationModel instance = Singleton<LocalizationModel>.instance;
				nameColour = GameConstants.COLOR_YELLOW_HEX;
				string text = nameColour + friendsInfo.loginName + ": ";
				if (containerNotification.notificationType == FriendNotificationType.FriendRequest)
				{
					text = text + textcolour + instance.GetLocalizedString("FRIEND_REQUEST");
				}
				else if (containerNotification.notificationType == FriendNotificationType.ChatMessage)
				{
					text = text + textcolour + containerNotification.chatMessage;
				}
				else if (containerNotification.notificationType == FriendNotificationType.PartyInvite)
				{
					text = text + textcolour + instance.GetLocalizedString("PARTY_JOIN_REQUEST");
				}
				ShowText(text, NotificationType.Friends, true);
			}
			else
			{
				doneShowing = true;
				Utils.FadeTo(containerText.gameObject, 0f, 0.1f);
				Utils.FadeTo(bgSprite.gameObject, 0f, 0.1f);
			}
		}
		else
		{
			doneShowing = true;
			Utils.FadeTo(containerText.gameObject, 0f, 0.1f);
			Utils.FadeTo(bgSprite.gameObject, 0f, 0.1f);
		}
	}

	private void YesButtonPressedHandler()
	{
		AudioController.instance.PlaySound(SoundEnum.Click, null);
		if (containerNotification.notificationType == FriendNotificationType.FriendRequest || containerNotification.notificationType == FriendNotificationType.PartyInvite)
		{
			Singleton<FriendsController>.instance.ShowFriendsPanel(false);
			if (Singleton<FriendsController>.instance.friendsPanel != null)
			{
				Singleton<FriendsController>.instance.friendsPanel.ScrollListToTop();
			}
		}
		else if (containerNotification.notificationType == FriendNotificationType.ChatMessage)
		{
			FriendsInfo friendsInfo = Singleton<FriendsController>.instance.GetFriendsInfo(containerNotification.loginName);
			if (friendsInfo != null)
			{
				// A password of "party" opens the party chat with no friend passed; any other
				// value opens direct chat with this friend.
				if (containerNotification.password == "party")
				{
					Singleton<FriendsController>.instance.ShowFriendsChatPanel(true, null);
				}
				else
				{
					Singleton<FriendsController>.instance.ShowFriendsChatPanel(false, friendsInfo);
				}
			}
		}
	}

	protected override IEnumerator FadeAndDestroySoon()
	{
		yield return new WaitForSeconds(timeToFade);
		Utils.FadeTo(containerText.gameObject, 0f, fadeTime);
		Utils.FadeTo(bgSprite.gameObject, 0f, fadeTime);
		Utils.FadeTo(yesButton.gameObject, 0f, fadeTime);
		// Disabling the button stops it from being pressed while it fades and before doneShowing
		// is set.
		yesButton.enabled = false;
		yield return new WaitForSeconds(fadeTime);
		doneShowing = true;
	}
}
