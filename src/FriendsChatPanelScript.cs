/*
 * Drives the friends chat panel, which shows either a one-to-one chat with a selected friend or
 * the party chat. LoadChatTab and LoadChatTabParty switch the mode, resize the layout only when
 * the mode changes, rebuild the scroll list from the stored messages and scroll to the end.
 * partySelected and selectedFriend hold that mode and are read by sending, incoming-message
 * filtering, status display and the localized texts. SendChat routes text to the multiplayer room
 * or to the friend record, and UpdateLanguage refreshes fonts, stats and the input label for the
 * current language.
 */
using UnityEngine;
using System.Collections.Generic;


public class FriendsChatPanelScript : MonoBehaviour {
	
	/// <summary>
	/// True while the party chat is shown; LoadChatTab and LoadChatTabParty compare it with the
	/// requested mode to decide whether the layout must change.
	/// </summary>
	public bool partySelected { get; private set; }
	/// <summary>
	/// The friend whose chat is shown, or null in party mode and before any friend tab loads; it
	/// gates incoming messages, status changes and the stat texts.
	/// </summary>
	public FriendsInfo selectedFriend { get; private set; }
	
	public GameObject footer;
	public GameObject facebookListItemPrefab;
	
	public tk2dSlicedSprite panelBG;
	public tk2dSlicedSprite panelListBG;
	public GameObject topMask;
	public GameObject bottomMask;
	
	public GameObject chatListBottom;
	public UIScrollList chatScrollList;
	public tk2dUITextInput chatTextInput;
	public GameObject chatListIemPrefab;
	public tk2dUIItem chatSendButton;
	
	public GameObject facebookImage;
	public GameObject avatarImage;
	
	public tk2dTextMesh offlineText;
	public tk2dTextMesh nameText;
	public tk2dTextMesh levelText;
	public tk2dTextMesh bossKillText;
	public tk2dTextMesh weaponsText;
	public tk2dTextMesh trophyText;
	public tk2dTextMesh bonusEarnText;
	public tk2dTextMesh mapsText;
	public tk2dTextMesh deleteText;
	public tk2dTextMesh sendText;
	
	public tk2dUIItem deleteFriendButton;
	public tk2dUIItem backButton;
	
	protected void Awake(){
		partySelected = false;
		// The iPad layout is applied once here, before Start refreshes the texts; SetPanelFriend
		// later restores the same iPad list size and viewable area.
		if(GameModel.IsIPad()){
			SetPanelIpad();
		}
	}
	
	protected void Start() {
		chatSendButton.OnClick += ChatSendButtonHandler;
		deleteFriendButton.OnClick += DeleteFriendsButtonHandler;
		backButton.OnClick += BackButtonHandler;
		// Fills the localized texts once at startup; with no friend selected yet, the name line
		// shows the party title.
		UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
	}
	
	protected void OnDestroy() {

	}
	
	private void SetPanelIpad(){
		panelBG.dimensions = new Vector2(664f, 1280f);
		panelListBG.dimensions = new Vector2(602f, 740f);
		footer.transform.localPosition = new Vector3(footer.transform.localPosition.x, -6.0f, footer.transform.localPosition.z);
		topMask.transform.localPosition = new Vector3(topMask.transform.localPosition.x, 9.1f, topMask.transform.localPosition.z);
		bottomMask.transform.localPosition = new Vector3(bottomMask.transform.localPosition.x, -2.3f, bottomMask.transform.localPosition.z);
		chatListBottom.transform.localPosition = new Vector3(chatListBottom.transform.localPosition.x, -1.0f, chatListBottom.transform.localPosition.z);
		chatScrollList.viewableArea = new Vector2(5.5f, 6.8f);
		
		backButton.transform.position = new Vector3(backButton.transform.position.x, 6.1f, backButton.transform.position.z);

		chatScrollList.UpdateCamera();
		
		BoxCollider baseCollider = panelBG.GetComponent<BoxCollider>();
		if(baseCollider != null){
			// Stretches the background collider to 14 units high to match the taller iPad panel.
			baseCollider.size = new Vector3(baseCollider.size.x, 14.0f, baseCollider.size.z);
		}
	}
	
	private void SetPanelParty(){
		
		
		// Party mode hides the footer, so the list background, viewable area and bottom mask grow
		// downward: viewable height is 11.2 on iPad and 8.6 elsewhere, against 6.8 and 3.5 in
		// friend mode.
		if(GameModel.IsIPad()){
			footer.SetActive(false);
			chatListBottom.transform.localPosition = new Vector3(chatListBottom.transform.localPosition.x, -6.1f, chatListBottom.transform.localPosition.z);
			panelListBG.dimensions = new Vector2(602f, 1230f);
			chatScrollList.viewableArea = new Vector2(5.5f, 11.2f);
			bottomMask.transform.localPosition = new Vector3(bottomMask.transform.localPosition.x, -7.53f, bottomMask.transform.localPosition.z);
		}
		else{
			footer.SetActive(false);
			chatListBottom.transform.localPosition = new Vector3(chatListBottom.transform.localPosition.x, -4.4f, chatListBottom.transform.localPosition.z);
			panelListBG.dimensions = new Vector2(602f, 907f);
			chatScrollList.viewableArea = new Vector2(5.5f, 8.6f);
			bottomMask.transform.localPosition = new Vector3(bottomMask.transform.localPosition.x, -5.7f, bottomMask.transform.localPosition.z);
		}
		
		panelListBG.transform.localPosition = new Vector3(panelListBG.transform.localPosition.x, 0.0f, panelListBG.transform.localPosition.z);
		
		chatScrollList.transform.localPosition = new Vector3(chatScrollList.transform.localPosition.x, 0.3f, chatScrollList.transform.localPosition.z);
		
		chatScrollList.UpdateCamera();
	}
	
	private void SetPanelFriend(){
		
		if(GameModel.IsIPad()){
			// Friend mode shows the footer again and shrinks the list back to fit above it; the
			// list and its background also move up, to y 2.83 and 2.54 from the party values of
			// 0.3 and 0.
			footer.SetActive(true);
			chatListBottom.transform.localPosition = new Vector3(chatListBottom.transform.localPosition.x, -1.0f, chatListBottom.transform.localPosition.z);
			panelListBG.dimensions = new Vector2(602f, 740f);
			chatScrollList.viewableArea = new Vector2(5.5f, 6.8f);
			bottomMask.transform.localPosition = new Vector3(bottomMask.transform.localPosition.x, -1.0f, bottomMask.transform.localPosition.z);
		}
		else{
			footer.SetActive(true);
			chatListBottom.transform.localPosition = new Vector3(chatListBottom.transform.localPosition.x, 0.74f, chatListBottom.transform.localPosition.z);
			panelListBG.dimensions = new Vector2(602f, 418f);
			chatScrollList.viewableArea = new Vector2(5.5f, 3.5f);
			bottomMask.transform.localPosition = new Vector3(bottomMask.transform.localPosition.x, -0.7f, bottomMask.transform.localPosition.z);
		}
		
		chatScrollList.transform.localPosition = new Vector3(chatScrollList.transform.localPosition.x, 2.83f, chatScrollList.transform.localPosition.z);
		
		panelListBG.transform.localPosition = new Vector3(panelListBG.transform.localPosition.x, 2.54f, panelListBG.transform.localPosition.z);
		
		chatScrollList.UpdateCamera();
	}
	
	public void LoadChatTab(string friendID){
		// The layout changes only when coming from party mode. partySelected starts false, so the
		// first friend tab keeps the layout set in Awake or in the scene.
		if(partySelected)
			SetPanelFriend();
		
		partySelected = false;
		if(chatScrollList != null){
			chatScrollList.renderCamera = Singleton<HUD>.instance.hudCamera;
			// ClearList(true) empties the previous conversation before this one is rebuilt.
			chatScrollList.ClearList(true);
		}
		chatTextInput.Text = string.Empty;
		
		if(friendID != null){
			//Facebook
			FriendsInfo info = Singleton<FriendsController>.instance.GetFriendsInfo(friendID);
			
			if(info != null){
				// A Facebook ID longer than one character means the picture is fetched, and both
				// images are hidden while GetFBPic runs; otherwise the avatar is shown instead.
				if(info.facebookID != null && info.facebookID.Length > 1){
					facebookImage.SetActive(false);
					avatarImage.gameObject.SetActive(false);
					StartCoroutine(Singleton<FacebookController>.instance.GetFBPic(info.facebookID, facebookImage));
				}
				else{
					facebookImage.SetActive(false);
					avatarImage.gameObject.SetActive(true);
				}
				
				// selectedFriend must be set before ChangeChatPanelPlayerStatus, which ignores any
				// name other than the selected friend's.
				selectedFriend = info;
				
				ChangeChatPanelPlayerStatus(info.loginName);
				
				info.ClearNewChat();
				
				List<ChatMessage> chatList = info.chatList;
				if(chatList != null){
					foreach(ChatMessage chat in chatList){
						if(chat != null){
							GameObject newItem = (GameObject)GameObject.Instantiate(chatListIemPrefab);
							ChatListItemScript script = newItem.GetComponent<ChatListItemScript>();
							script.SetText(chat);
							chatScrollList.AddItem( (IUIListObject)newItem.GetComponent<UIListItemContainer>() );
						}
					}
				}
				
				// 1.0 scrolls to the end, so the last added message is in view.
				chatScrollList.ScrollListTo(1.0f);
				
				// Runs after selectedFriend is set so the name and stat lines show this friend; it
				// also clears the input text again.
				UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
				info.LoadExtraFriendInfo();
			}
		}
	}
	
	public void LoadChatTabParty(){
		if(!partySelected)
			SetPanelParty();
		
		// Party chat is always open for typing, whatever the previous friend's status was.
		SetPlayerOnline();
		Singleton<FriendsController>.instance.RemovePartyChatNotification();
		
		chatSendButton.gameObject.SetActive(true);
		partySelected = true;
		// Clearing selectedFriend makes AddChatMessage drop friend messages and makes
		// UpdateLanguage show the party title instead of stats.
		selectedFriend = null;
		if(chatScrollList != null){
			chatScrollList.renderCamera = Singleton<HUD>.instance.hudCamera;
			chatScrollList.ClearList(true);
		}
		chatTextInput.Text = string.Empty;
		
		List<ChatMessage> chatList = Singleton<FriendsController>.instance.partyChatList;
		if(chatList != null){
			foreach(ChatMessage chat in chatList){
				if(chat != null){
					GameObject newItem = (GameObject)GameObject.Instantiate(chatListIemPrefab);
					ChatListItemScript script = newItem.GetComponent<ChatListItemScript>();
					script.SetText(chat);
					chatScrollList.AddItem( (IUIListObject)newItem.GetComponent<UIListItemContainer>() );
				}
			}
			
			// Scrolling and the text refresh happen only when the controller holds a party list;
			// with a null list the panel keeps its previous name and stat texts.
			chatScrollList.ScrollListTo(1.0f);
			UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
		}
	}
	
	public void AddChatMessage(ChatMessage message){
		if(selectedFriend != null && message != null){
			// Adds only messages sent by the selected friend or by the local player; in party
			// mode, with no selected friend, every message is dropped.
			if(selectedFriend.loginName == message.sender || Singleton<AccountModel>.instance.loginName == message.sender){
				AddMessage(message);
			}
		}
	}
	
	public void AddPartyChatMessage(ChatMessage message){
		AddMessage(message);
	}
	
	private void AddMessage(ChatMessage message){
		GameObject newItem = (GameObject)GameObject.Instantiate(chatListIemPrefab);
		ChatListItemScript script = newItem.GetComponent<ChatListItemScript>();
		script.SetText(message);
		chatScrollList.AddItem( (IUIListObject)newItem.GetComponent<UIListItemContainer>() );
		
		// AddMessage plays the click sound only for other players' messages.
		if(message.sender != Singleton<AccountModel>.instance.loginName){
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
		}
		
		chatScrollList.ScrollListTo(1.0f);
	}
	
	private void ChatSendButtonHandler(){
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
		SendChat();
	}
	
	public void SendChat(){
		
		string sendText = chatTextInput.Text.ToString();
		
		// Caps the message at 300 characters, so a 350-character entry sends only its first 300.
		if(sendText.Length > 300){
			sendText = sendText.Substring(0, 300);
		}
		
		// The input is cleared before the blank check, so whitespace-only text is discarded
		// without anything being sent.
		chatTextInput.Text = string.Empty;
		
		if(sendText.Trim().Length < 1)
			return;
		
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
		
		// Party messages need a current room ID; they go to the room, into the controller's party
		// list, and are also added to this panel.
		if(partySelected && !string.IsNullOrEmpty(MultiplayerController.instance.GetCurrentRoomId())){
			ChatController.instance.SendRoomMessage(MultiplayerController.instance.GetCurrentRoomId(), sendText);
			
			ChatMessage message = new ChatMessage(Singleton<GameController>.instance.GetCurrentTimeUTC(), sendText, Singleton<AccountModel>.instance.loginName);
			Singleton<FriendsController>.instance.AddToPartyChat(message);
			
			if(partySelected)
				AddPartyChatMessage(message);
		}
		else{
			
			// Without a room, or outside party mode, the text is stored on the selected friend and
			// this method adds no list item for it. In party mode with no room, nothing is sent.
			if(selectedFriend != null){
				selectedFriend.AddChat(Singleton<GameController>.instance.GetCurrentTimeUTC(), sendText, Singleton<AccountModel>.instance.loginName);
			}
		}
	}
	
	public void OnChatInputTextChangedHandler() {

	}
	
	//loginName is the selected friend name
	public void ChangeChatPanelPlayerStatus(string loginName){
		// Acts only for the friend currently shown; a missing record, or any status other than
		// Online or InParty, counts as offline.
		if(selectedFriend != null && selectedFriend.loginName == loginName){
			FriendsInfo info = Singleton<FriendsController>.instance.GetFriendsInfo(loginName);
			
			if(info == null || (info.status != FriendStatus.Online && info.status != FriendStatus.InParty))	
				SetPlayerOffline();
			else
				SetPlayerOnline();
		}
	}
	
	/// <summary>
	/// Offline hides the input and send button and shows the offline notice; SetPlayerOnline
	/// reverses all three.
	/// </summary>
	public void SetPlayerOffline(){
		chatTextInput.gameObject.SetActive(false);
		chatSendButton.gameObject.SetActive(false);
		
		offlineText.gameObject.SetActive(true);
	}
	
	public void SetPlayerOnline(){
		chatTextInput.gameObject.SetActive(true);
		chatSendButton.gameObject.SetActive(true);
		offlineText.gameObject.SetActive(false);
	}
	
	public void DeleteFriendsButtonHandler(){
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
		// Passes the current selectedFriend, which is null while the party tab is shown.
		Singleton<PanelModel>.instance.CreateDeleteFriendsPanel(selectedFriend);
	}
	
	public void BackButtonHandler() {
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1f);
		Singleton<FriendsController>.instance.friendsPanel.HideFriendsChatPanel();
	}
	
	void OnApplicationPause(bool paused) {
 		if (!paused) {
  			// On resume, both images being inactive is the state LoadChatTab leaves while a
  			// Facebook picture is fetched, so the fetch is started again.
  			if (!facebookImage.activeSelf && !avatarImage.activeSelf) {
				if (selectedFriend != null) {
					StartCoroutine(Singleton<FacebookController>.instance.GetFBPic(selectedFriend.facebookID, facebookImage));
				}
			}
  		}
	}
	
	public void UpdateLanguage(Language language) {
		
		LocalizationModel l = Singleton<LocalizationModel>.instance;
		l.SetFont(offlineText);
		l.SetFont(nameText);
		l.SetFont(levelText);
		l.SetFont(bossKillText);
		l.SetFont(bonusEarnText);
		l.SetFont(trophyText);
		l.SetFont(mapsText);
		l.SetFont(weaponsText);
		l.SetFont(deleteText);
		l.SetFont(sendText);
		
		offlineText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("FRIENDS_OFFLINE");
		// With a friend selected, the name and "label: value" stat lines come from the friend
		// record; the delete and send labels are refreshed only in this case.
		if(selectedFriend != null){
			nameText.text = selectedFriend.loginName;
		
	      	levelText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("Level") + ": " + selectedFriend.level;
		
		  	bossKillText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("BOSS_KILLS") + ": " + selectedFriend.bossKills;
		
			weaponsText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("WEAPONS_2") + ": " + selectedFriend.numWeapons;
			
			trophyText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("BOSS_TROPHIES") + ": " + selectedFriend.bossTrophies;
				
			bonusEarnText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("BONUS_EARN_RATE") + " :" + selectedFriend.bonusEarnRate;
		
			mapsText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("MAPS_2") + ": " + selectedFriend.unlockedMaps;
		
			deleteText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("DELETE_FRIEND");
			
			sendText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("SEND");
		}
		else{
			// In party mode only the name line changes, to the party title.
			nameText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("MY_PARTY");
		}
		
		chatTextInput.emptyDisplayText = Singleton<LocalizationModel>.instance.GetLocalizedString("CHAT");
			// Changing the language also wipes any text being typed.
			chatTextInput.Text = string.Empty;
		
		// The input label font follows the language: Chinese and Japanese anchor lower-left at
		// scale 1.3, Korean middle-left at 1.5, and every other language uses the Roboto font
		// middle-left at 1.0.
		if (l.currentLanguage == Language.ChineseSimp || l.currentLanguage == Language.ChineseTrad) {
			chatTextInput.inputLabel.font = l.GetFontData(LocalizationModel.GHFont.Chinese);
			chatTextInput.inputLabel.anchor = TextAnchor.LowerLeft;
			chatTextInput.inputLabel.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		} 
		else if (l.currentLanguage == Language.Japanese) {
			chatTextInput.inputLabel.font = l.GetFontData(LocalizationModel.GHFont.Japanese);
			chatTextInput.inputLabel.anchor = TextAnchor.LowerLeft;
			chatTextInput.inputLabel.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		}
		else if (l.currentLanguage == Language.Korean) {
			chatTextInput.inputLabel.font = l.GetFontData(LocalizationModel.GHFont.Korean);
			chatTextInput.inputLabel.anchor = TextAnchor.MiddleLeft;
			chatTextInput.inputLabel.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
		else {
			chatTextInput.inputLabel.font = l.GetFontData(LocalizationModel.GHFont.RobotoWhite);
			chatTextInput.inputLabel.anchor = TextAnchor.MiddleLeft;
			chatTextInput.inputLabel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
	}
}
