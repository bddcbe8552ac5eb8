using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendsListItemScript : MonoBehaviour 
{
	private FriendsInfo friendInfo;
	
	public tk2dTextMesh text1; 
	public tk2dTextMesh text2; 

	public GameObject bossTrophyIcon;
	public tk2dTextMesh bossTrophyCount;
	
	public UIButton partyAddButton;
	public UIButton chatButton;
	public UIButton addFriendButton;
	public UIButton rejectFriendButton;
	public UIButton addNewFriendButton;
	public UIButton chatGrey;
	public UIButton partyAcceptButton;
	public UIButton partyRejectButton;
	
	public UIButton chatButtonBig;
	public GameObject inviteGrey;
	public GameObject inPartyGrey;
	public tk2dTextMesh inviteText;
	public tk2dTextMesh inPartyText;
	public tk2dTextMesh inviteGreyText;
	public tk2dTextMesh rejectFriendText;
	public tk2dTextMesh rejectPartyText;
	
	public GameObject chatCircle;
	public tk2dTextMesh chatCircleNumber;
	
	public tk2dSlicedSprite listItemBG;
	public Color selfColor;
	
	public GameObject facebookPicture;
	public GameObject heroPicture;
	
	private bool facebookLoaded;
	
	//To prevent user from sending multiple requests when pressed, each time he accepts, we'll store the timestamp, and if he pressed another acceptButton it will not allow joining another room until x seconds
	protected static System.DateTime lastInviteAcceptTime = System.DateTime.MinValue;
	protected float inviteAcceptCooldown = 5f; 
	
	protected virtual void Start()
	{
		// Removed again in OnDestroy; without that the GameController delegate would keep
		// destroyed rows alive and call them.
		Singleton<GameController>.instance.LanguageChangedDelegate += UpdateLanguage;
		
		partyAddButton.AddInputDelegate(PartyAddButtonHandler);
		chatButton.AddInputDelegate(ChatButtonHandler);
		chatGrey.AddInputDelegate(ChatButtonHandler);
		addFriendButton.AddInputDelegate(AddFriendButtonHandler);
		rejectFriendButton.AddInputDelegate(RejectFriendButtonHandler);
		addNewFriendButton.AddInputDelegate(AddNewFriendButtonHandler);
		partyAcceptButton.AddInputDelegate(PartyAcceptButtonHandler);
		partyRejectButton.AddInputDelegate(PartyRejectFriendButtonHandler);
		chatButtonBig.AddInputDelegate(ChatButtonHandler);
	}
	
	protected virtual void OnDestroy()
	{
		Singleton<GameController>.instance.LanguageChangedDelegate -= UpdateLanguage;
	}
	
	protected virtual void UpdateLanguage(Language language)
	{
		LocalizationModel localizationModel = Singleton<LocalizationModel>.instance;
		localizationModel.SetFont(text1, false);
		localizationModel.SetFont(text2, false);
		localizationModel.SetFont(inviteGreyText, false);
		localizationModel.SetFont(inviteText, false);
		localizationModel.SetFont(inPartyText, false);
		localizationModel.SetFont(rejectFriendText, false);
		localizationModel.SetFont(rejectPartyText, false);
		
		// With no friend set, only the shared button labels are refreshed.
		if (friendInfo != null)
		{
			text1.text = friendInfo.loginName;
			if (!string.IsNullOrEmpty(friendInfo.facebookName))
				text1.text+=" ("+friendInfo.facebookName+")";
			text2.text = string.Empty;
			bossTrophyIcon.SetActive(false);
			rejectFriendText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("REJECT");
			// A pending group invite label takes precedence over either friend request label.
			if (friendInfo.PartyInviteActive())
				text2.text = Singleton<LocalizationModel>.instance.GetLocalizedString("PENDING_INVITE");
			else if (friendInfo.status == FriendStatus.PendingWaiting)
			{
				text2.text = Singleton<LocalizationModel>.instance.GetLocalizedString("FRIEND_REQUEST_WAITING_REPLY");
				rejectFriendText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("CANCEL");
			}
			else if (friendInfo.status == FriendStatus.PendingRecieved)
				text2.text = Singleton<LocalizationModel>.instance.GetLocalizedString("FRIEND_REQUEST");
			else
			{
				// Real friends show the name and the Facebook name on two lines, with the trophy
				// count.
				text1.text = friendInfo.loginName;
				text2.text = friendInfo.facebookName;
				bossTrophyIcon.SetActive(true);
				bossTrophyCount.text = friendInfo.bossTrophies.ToString();
			}
		}
		
		inviteText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("INVITE");
		inviteGreyText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("INVITE");
		inPartyText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("IN_PARTY");
		rejectPartyText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("REJECT");;
	}
	
	//Invite to party
	private void PartyAddButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
			friendInfo.InviteFriendToParty();
			// The invite button is swapped for its greyed version to stop repeat invites until
			// ResetSoon rebuilds the row.
			inviteGrey.gameObject.SetActive(true);
			partyAddButton.gameObject.SetActive(false);
			//time delay to allow enough time for the server to go offline
			StartCoroutine(ResetSoon());
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			ScaleUpGO(partyAddButton.gameObject);
		}
	}
	
	private void ScaleUpGO(GameObject iGO)
	{
		// Started by string name so Unity can find the coroutine by name, as
		// StopCoroutine("ScaleUpGOHelper") would need.
		StartCoroutine("ScaleUpGOHelper", iGO);
	}
	
	IEnumerator ScaleUpGOHelper(GameObject iGO)
	{
		Vector3 originalScale = iGO.transform.localScale;
		float DUR = 0.1f;
		Utils.ScaleTo(iGO, new Vector3(1.1f, 1.1f, 1.1f), DUR);
		yield return new WaitForSeconds(DUR);
		Utils.ScaleTo(iGO, originalScale, DUR);
		
	}
	
	//Chat button
	private void ChatButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
			Singleton<FriendsController>.instance.ShowFriendsChatPanel(false, friendInfo);
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			// The three chat buttons share this handler, but only chatButton is scaled on press.
			ScaleUpGO(chatButton.gameObject);
		}
	}
	
	//Accept friend request
	private void AddFriendButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
			ServerAPI.FriendAcceptRequest(friendInfo.loginName, Singleton<FriendsController>.instance.AddFriendSuccessful);
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			ScaleUpGO(addFriendButton.gameObject);
		}
	}

	//Reject friend request
	private void RejectFriendButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
			ServerAPI.FriendRemoveRequest(friendInfo.loginName, Singleton<FriendsController>.instance.RemoveFriendSuccessful);
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			ScaleUpGO(rejectFriendButton.gameObject);
		}
	}
	
	//New friend button
	private void AddNewFriendButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
			Singleton<FriendsController>.instance.SendFriendRequest(friendInfo.loginName);
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			ScaleUpGO(addNewFriendButton.gameObject);
		}
	}
	
	private void PartyAcceptButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			double cooldownDiff = (Singleton<GameController>.instance.GetCurrentTimeUTC() - lastInviteAcceptTime).TotalSeconds;
			
			// Taps within 5 seconds of the last accept on any row are ignored, with no click
			// sound.
			if ((float) cooldownDiff < inviteAcceptCooldown)
				return;
			
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
			if (friendInfo != null)
			{
				friendInfo.AcceptPartyInvite();
				// The cooldown starts only when a friend was set; a tap on an empty row does not
				// start it.
				lastInviteAcceptTime = Singleton<GameController>.instance.GetCurrentTimeUTC();
			}
			Singleton<FriendsController>.instance.UpdateNewNotification();
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			ScaleUpGO(partyAcceptButton.gameObject);
		}
	}
	
	protected virtual void PartyRejectFriendButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (friendInfo != null)
			{
				friendInfo.ClearPartyInvite();
				// Redraws the row so the accept and reject buttons disappear once the invite is
				// cleared.
				SetFriend(friendInfo);
			}
			Singleton<FriendsController>.instance.UpdateNewNotification();
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			ScaleUpGO(partyRejectButton.gameObject);
		}
	}
	
	/// <summary>
	/// Display one of the five states of FriendsListItem: SelfDisplay, Online, Offline, InParty, and PendingFriendRequest (as well as the default NULL state which is a mirror of the Self Display minus the tap action and the pink color)
	/// </summary>
	public void SetFriend(FriendsInfo friendInfo)
	{
		// The row must be rebuilt by calling this again whenever the friend, the party or the
		// status changes; nothing is updated in between.
		this.friendInfo = friendInfo;
		
		//Sets up image for new friend
		facebookLoaded = false;
		
		//Reset all buttons to inactive first
		partyAddButton.gameObject.SetActive(false);
		chatButton.gameObject.SetActive(false);
		inPartyGrey.SetActive(false);
		inviteGrey.SetActive(false);
		chatGrey.gameObject.SetActive(false);
		addFriendButton.gameObject.SetActive(false);
		rejectFriendButton.gameObject.SetActive(false);
		
		addNewFriendButton.gameObject.SetActive(false);
		
		partyAcceptButton.gameObject.SetActive(false);
		partyRejectButton.gameObject.SetActive(false);
		
		chatButtonBig.gameObject.SetActive(false);
		
		// The local player's row gets no buttons, no chat circle and the self colour.
		if (friendInfo.loginName == Singleton<AccountModel>.instance.loginName)
		{
			chatButtonBig.gameObject.SetActive(false);
			chatCircle.SetActive(false);
			listItemBG.color = selfColor;
			
			UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
			return;
		}
		
		bool friendInParty = Singleton<FriendsController>.instance.IsFriendInParty(friendInfo.loginName);
		
		//Figure out which status it is having
		if (friendInfo.status == FriendStatus.PendingWaiting)
		{
			if (!friendInParty)
				rejectFriendButton.gameObject.SetActive(true);
		}
		else if (friendInfo.status == FriendStatus.PendingRecieved)
		{
			addFriendButton.gameObject.SetActive(true);
			rejectFriendButton.gameObject.SetActive(true);
		}
		else if (friendInfo.status == FriendStatus.Offline)
		{
			chatGrey.gameObject.SetActive(true);
		}
		//Placed under offline situation so that if you're not friends with them, you can no longer accept their party invite if they go offline by reading their offline status first. Also if they were already in your party and go offline, this is also handled by this line of code
		else if (friendInfo.PartyInviteActive())
		{
			partyAcceptButton.gameObject.SetActive(true);
			partyRejectButton.gameObject.SetActive(true);
		}
		else if (friendInfo.status == FriendStatus.Online)
		{
			//If friend in party, then don't show the option to invite to party
			//For Lobby: Only show the Red Square if there are less than three people in the party
			//cannot change to !GameController.isInSession because when you're playing a party with a friend your state will change from Lobby to InGame before fetching his status as InLobby, etc
			if (!friendInParty)
			{
				// One party slot is kept for the local player, so the invite button shows only
				// while fewer than partyCount - 1 others are in the party.
				if (Singleton<FriendsController>.instance.GetPartyCount() < FriendsController.partyCount - 1)//discounting own account
					partyAddButton.gameObject.SetActive(true);
				else
					inviteGrey.SetActive(true);
			}
			chatButton.gameObject.SetActive(true);
		}
		else if (friendInfo.status == FriendStatus.InParty)
		{
			chatButton.gameObject.SetActive(true);
			//Display the "In Group" text only if he's not already in your group
			if (!friendInParty)
			{
				inPartyGrey.SetActive(true);
			}
		}
		else if(friendInfo.status == FriendStatus.None)
		{
			addNewFriendButton.gameObject.SetActive(true);
		}
		
		//If the user is in my party and it's not a friend request on his part, he habitually has "IN_PARTY" status
		//Show the In Party text; regardless of online/offline status
		if (friendInParty && friendInfo.status != FriendStatus.PendingRecieved)
			inPartyGrey.SetActive(true);
		
		//Chat for friends only
		chatButtonBig.gameObject.SetActive(friendInfo.isFriend);

		//Circle notification
		if (friendInfo.newChat > 0 &&
			(chatGrey.gameObject.activeSelf || chatButton.gameObject.activeSelf))
		{
			chatCircle.SetActive(true);
			chatCircleNumber.text = friendInfo.newChat.ToString();
		}
		else
		{
			chatCircle.SetActive(false);
		}
		
		CheckFacebookLoaded();
		
		UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
	}
	
	IEnumerator ResetSoon()
	{
		yield return new WaitForSeconds(5f);
		SetFriend(friendInfo);
	}
	
	public void LoadFBImage()
	{
		if (!facebookLoaded)
		{
			// A non-empty facebookID hides both pictures until GetFBPic fills facebookPicture;
			// with no ID the hero picture is shown.
			if (friendInfo.facebookID != string.Empty)
			{
				heroPicture.SetActive(false);
				facebookPicture.SetActive(false);
				StartCoroutine(Singleton<FacebookController>.instance.GetFBPic(friendInfo.facebookID, facebookPicture, false));
			}
			else
			{
				heroPicture.SetActive(true);
				facebookPicture.SetActive(false);
			}
		}
		// Set even while the download is still running, so the next call starts no second
		// download.
		facebookLoaded = true;
	}
	
	public void CheckFacebookLoaded()
	{
		// With both pictures hidden, facebookLoaded is reset so the next LoadFBImage retries the
		// download.
		if (!facebookPicture.activeSelf && !heroPicture.activeSelf)
			facebookLoaded = false;
	}
	private void OnApplicationPause(bool paused)
	{
		// Checked again on resume, since a picture download may have been left unfinished while
		// the app was paused.
		if (!paused)
			CheckFacebookLoaded();
	}
}
