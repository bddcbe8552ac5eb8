/*
 * Options panel. Awake binds each tk2d button to a handler, Start reads the stored settings from
 * GameModel and PlayerModel, and each change is written straight back to them. The volume buttons
 * step a level from 0 to 3 and redraw a row of icons; the toggles flip a bool and its label or
 * mute icon. Several buttons open another panel through PanelModel and then close this one.
 * UpdateLanguage rebuilds the labels from localization keys; it runs at Start and after a language
 * is picked on the language sub-panel.
 */
using UnityEngine;

public class OptionPanel : PanelScript
{
	public tk2dTextMesh titleText;
	public tk2dUIItem smallCloseButton;
	public GameObject mainPanel;
	public GameObject languagePanel;
	public tk2dTextMesh notificationText;
	public tk2dUIItem notificationButton;
	public GameObject notificationMuteIcon;
	public tk2dTextMesh bossVolumeText;
	public tk2dUIItem bossVolumeButton;
	public GameObject[] bossVolumeIcons;
	public tk2dTextMesh mainVolumeText;
	public tk2dUIItem mainVolumeButton;
	public GameObject[] mainVolumeIcons;
	public tk2dTextMesh bossChatText;
	public tk2dUIItem bossChatButton;
	public GameObject bossChatMuteIcon;
	public tk2dTextMesh accountText;
	public tk2dUIItem accountButton;
	public tk2dTextMesh languageText;
	public tk2dUIItem languageButton;
	public tk2dTextMesh helpText;
	public tk2dUIItem helpButton;
	public tk2dTextMesh changeLogText;
	public tk2dUIItem changeLogButton;
	public tk2dTextMesh fileTransferText;
	public tk2dUIItem fileTransferButton;
	public tk2dTextMesh giftText;
	public tk2dUIItem giftButton;
	public tk2dTextMesh rateText;
	public tk2dUIItem rateButton;
	public tk2dTextMesh accountDeleteText;
	public tk2dUIItem accountDeleteButton;
	public tk2dUIItem evtaZoButton;
	public tk2dTextMesh privacyText;
	public tk2dUIItem privacyButton;
	/// <summary>
	/// The position of each button in this array is cast to a Language value, so the order must
	/// match the enum.
	/// </summary>
	public tk2dUIItem[] languageChangeButtons;

	public GameObject testButtonsPrefab;
	public tk2dTextMesh versionText;

	/// <summary>
	/// Time.time when the hidden button was pressed; a press counts only if released four or more
	/// seconds later.
	/// </summary>
	private float evtaZoButtonStartPress;

	/// <summary>
	/// Indexed by volume level, so it needs maxVolume + 1 entries, for levels 0 to 3.
	/// </summary>
	private readonly string[] VOLUME_TEXT_IDS = new string[]{"OFF", "LOW", "MEDIUM", "HIGH"};
	/// <summary>
	/// Indexed by Convert.ToInt32 of a bool: false gives 0 ("OFF") and true gives 1 ("ON").
	/// </summary>
	private readonly string[] ON_OFF_IDS = new string[]{"OFF", "ON"};
	private int bossVolume = 1;
	/// <summary>
	/// Both icon arrays need maxVolume + 1 elements: element 0 is the off icon and elements 1 to 3
	/// are the level bars.
	/// </summary>
	private readonly int maxVolume = 3;
	private int mainVolume = 1;
	private bool bossChat = true;
	private bool gift = true;

	protected override void Awake()
	{
		smallCloseButton.OnClick += CloseButtonClicked;
		notificationButton.OnClick += NotificationButtonClicked;
		bossVolumeButton.OnClick += BossVolumeButtonClicked;
		mainVolumeButton.OnClick += MainVolumeButtonClicked;
		bossChatButton.OnClick += BossChatButtonClicked;
		accountButton.OnClick += AccountButtonClicked;
		languageButton.OnClick += LanguageButtonClicked;
		helpButton.OnClick += HelpButtonClicked;
		changeLogButton.OnClick += ChangeLogButtonClicked;
		fileTransferButton.OnClick += FileTransferButtonClicked;
		giftButton.OnClick += GiftButtonClicked;
		rateButton.OnClick += RateButtonClicked;
		accountDeleteButton.OnClick += AccountDeleteButtonClicked;
		privacyButton.OnClick += PrivacyButtonClicked;
		evtaZoButton.OnDown += EvtaZoButtonDown;
		evtaZoButton.OnUp += EvtaZoButtonUp;
		foreach(tk2dUIItem item in this.languageChangeButtons){
			item.OnClickUIItem += LanguageChangeButtonClicked;
		}

		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		// Test buttons appear only in test mode and sit slightly in front of the panel.
		if(GameModel.isTestMode){
			GameObject testButtons = (GameObject)Instantiate(testButtonsPrefab);
			testButtons.transform.parent = transform;
			testButtons.transform.localPosition = new Vector3(0f, 0f, -3f);
		}


		bossChat = GameModel.instance.bossChatOn;
		bossChatMuteIcon.gameObject.SetActive(!bossChat);

		// The stored level is cast to int and used as an array index, so it must be 0 to 3.
		mainVolume = (int)GameModel.instance.mainSoundLevel;
		// Icon 0 shows only at level 0, and bars fill cumulatively; level 2, for example, shows
		// icons 1 and 2 and hides 3.
		mainVolumeIcons[0].SetActive(mainVolume == 0);
		for(int i = 1; i <= maxVolume; i++){
			mainVolumeIcons[i].SetActive(mainVolume >= i);
		}
		
		bossVolume = (int)GameModel.instance.bossSoundLevel;
		bossVolumeIcons[0].SetActive(bossVolume == 0);
		for(int i = 1; i <= maxVolume; i++){
			bossVolumeIcons[i].SetActive(bossVolume >= i);
		}

		// Gift has no icon; its state appears only in the label that UpdateLanguage writes.
		gift = GameModel.instance.showVideoAdds;

		// Writes the stored value back through the setter, so when notifications are on, local
		// notifications are registered again each time the panel opens.
		SetNotificationsEnabled(PlayerModel.instance.optionPushNotifications);
		UpdateLanguage();

		// The version label also shows the two counters from SecurityModel.
		this.versionText.text = "v"+GameModel.appVersion + "("+SecurityModel.instance.timeHackCount+"/"+SecurityModel.instance.totalTimeHackCount+")";
	}

	/// <summary>
	/// Each label gets its font set before its text, so the characters of the current language can
	/// be shown.
	/// </summary>
	private void UpdateLanguage()
	{
		LocalizationModel localizationModel = LocalizationModel.instance;
		localizationModel.SetFont(titleText, false);
		titleText.text = localizationModel.GetLocalizedString("OPTIONS");
		localizationModel.SetFont(notificationText, false);
		notificationText.text = localizationModel.GetLocalizedString("PUSH_NOTIFICATIONS");
		localizationModel.SetFont(bossVolumeText, false);
		bossVolumeText.text = localizationModel.GetLocalizedString("BOSS_VOLUME") + ": " + localizationModel.GetLocalizedString(VOLUME_TEXT_IDS[bossVolume]);
		localizationModel.SetFont(mainVolumeText, false);
		mainVolumeText.text = localizationModel.GetLocalizedString("MAIN_VOLUME") + ": " + localizationModel.GetLocalizedString(VOLUME_TEXT_IDS[mainVolume]);
		localizationModel.SetFont(bossChatText, false);
		bossChatText.text = localizationModel.GetLocalizedString("BOSS_CHAT") + ": " + localizationModel.GetLocalizedString(ON_OFF_IDS[System.Convert.ToInt32(bossChat)]);
		localizationModel.SetFont(accountText, false);
		accountText.text = localizationModel.GetLocalizedString("ACCOUNT");
		localizationModel.SetFont(languageText, false);
		// The language shows as the enum name, not as a localized string.
		languageText.text = localizationModel.GetLocalizedString("LANGUAGE") + ": " + localizationModel.currentLanguage.ToString();
		localizationModel.SetFont(helpText, false);
		helpText.text = localizationModel.GetLocalizedString("TUTORIAL");
		localizationModel.SetFont(changeLogText, false);
		changeLogText.text = localizationModel.GetLocalizedString("CHANGE_LOG");
		localizationModel.SetFont(fileTransferText, false);
		fileTransferText.text = localizationModel.GetLocalizedString("FILE_TRANSFER");
		localizationModel.SetFont(giftText, false);
		giftText.text = localizationModel.GetLocalizedString("HAMSTER_GIFTS") + ": " + localizationModel.GetLocalizedString(ON_OFF_IDS[System.Convert.ToInt32(gift)]);
		localizationModel.SetFont(rateText, false);
		rateText.text = localizationModel.GetLocalizedString("RATE");
		localizationModel.SetFont(accountDeleteText, false);
		// English is the default. Only the languages listed below replace it with a fixed
		// translation; any other language keeps the English text.
		accountDeleteText.text = "Account Deletion";
		Language aLanguage = LocalizationModel.instance.currentLanguage;
		if ((aLanguage == Language.ChineseSimp) || (aLanguage == Language.ChineseTrad) )
		{
			accountDeleteText.text = "帳戶刪除";
		}
		else if (aLanguage == Language.Danish)
		{
			accountDeleteText.text = "konto Sletning";
		}
		else if (aLanguage == Language.Dutch)
		{
			accountDeleteText.text = "Accountverwijdering";
		}
		else if (aLanguage == Language.French)
		{
			accountDeleteText.text = "la suppression du compte";
		}
		else if (aLanguage == Language.German)
		{
			accountDeleteText.text = "Kontolöschung";
		}
		else if (aLanguage == Language.Italian)
		{
			accountDeleteText.text = "eliminazione account";
		}
		else if (aLanguage == Language.Japanese)
		{
			accountDeleteText.text = "アカウントの削除";
		}
		else if (aLanguage == Language.Korean)
		{
			accountDeleteText.text = "계정 삭제";
		}
		else if (aLanguage == Language.Norwegian)
		{
			accountDeleteText.text = "sletting av konto";
		}
		else if (aLanguage == Language.Russian)
		{
			accountDeleteText.text = "Удаление учетной записи";
		}
		else if (aLanguage == Language.Spanish)
		{
			accountDeleteText.text = "Supresión de la cuenta";
		}
		else if (aLanguage == Language.Swedish)
		{
			accountDeleteText.text = "konto Radering";
		}
		else if (aLanguage == Language.Turkish)
		{
			accountDeleteText.text = "Hesap Silme";
		}

		localizationModel.SetFont(privacyText, false);
		privacyText.text = localizationModel.GetLocalizedString("PRIVACY");
		
	}
	
	/// <summary>
	/// Plays the click sound, then closes this panel.
	/// </summary>
	private void CloseButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		this.Destroy();
	}

	private void NotificationButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		// The toggle is based on the stored PlayerModel value; this panel keeps no field for it.
		bool enable = !PlayerModel.instance.optionPushNotifications;
		this.SetNotificationsEnabled(enable);
	}

	private void SetNotificationsEnabled(bool enabled)
	{
		PlayerModel.instance.optionPushNotifications = enabled;
		notificationMuteIcon.gameObject.SetActive(!enabled);

		if (enabled == true)
		{
			Singleton<LocalNotificationController>.instance.RegisterLocalNotifications();
		}
	}

	private void BossVolumeButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		bossVolume++;
		// Wraps the level around: from 3 it goes to 4 % 4 = 0, that is, off. The order is 1, 2, 3,
		// 0, 1 and so on.
		bossVolume %= maxVolume+1;
		bossVolumeIcons[0].SetActive(this.bossVolume == 0);
		for(int i = 1; i <= maxVolume; i++){
			bossVolumeIcons[i].SetActive(bossVolume >= i);
		}
		bossVolumeText.text = LocalizationModel.instance.GetLocalizedString("BOSS_VOLUME") + ": " + LocalizationModel.instance.GetLocalizedString(VOLUME_TEXT_IDS[bossVolume]);

		// The int is cast back to SoundLevel, which relies on the enum values 0 to 3 matching the
		// levels.
		GameModel.instance.SetBossSoundLevel((SoundLevel)bossVolume);
	}

	private void MainVolumeButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		mainVolume++;
		mainVolume %= maxVolume+1;
		mainVolumeIcons[0].SetActive(mainVolume == 0);
		for(int i = 1; i <= maxVolume; i++){
			mainVolumeIcons[i].SetActive(mainVolume >= i);
		}
		mainVolumeText.text = LocalizationModel.instance.GetLocalizedString("MAIN_VOLUME") + ": " + LocalizationModel.instance.GetLocalizedString(VOLUME_TEXT_IDS[mainVolume]);

		// Same cycle as the boss volume, stored as the main sound level.
		GameModel.instance.SetMainSoundLevel((SoundLevel)mainVolume);
	}
	
	private void BossChatButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		bossChat = !bossChat;
		bossChatMuteIcon.gameObject.SetActive(!bossChat);
		bossChatText.text = LocalizationModel.instance.GetLocalizedString("BOSS_CHAT") + ": " + LocalizationModel.instance.GetLocalizedString(ON_OFF_IDS[System.Convert.ToInt32(bossChat)]);

		GameModel.instance.bossChatOn = bossChat;
	}

	private void AccountButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		// Opens the login panel in edit mode if an account exists, otherwise in create mode, and
		// closes this panel in both cases.
		if(AccountModel.AccountExists())
		{
			Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.EditAccount, null, null, null, null);
		} else {
			Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.CreateAccount, null, null, null, null);
		}
		this.Destroy();
	}

	/// <summary>
	/// Swaps to the language sub-panel; the main panel returns once a language button is clicked.
	/// </summary>
	private void LanguageButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		mainPanel.SetActive(false);
		languagePanel.SetActive(true);
	}

	private void LanguageChangeButtonClicked(tk2dUIItem languageChangeButton)
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		// The index of the clicked button becomes the Language value, so button 0 maps to the
		// enum's first value.
		Language language = (Language)System.Array.IndexOf(languageChangeButtons, languageChangeButton);
        LocalizationModel.instance.SetLanguage(language);
		mainPanel.SetActive(true);
		languagePanel.SetActive(false);
		languageText.text = LocalizationModel.instance.GetLocalizedString("LANGUAGE") + ": " + LocalizationModel.instance.currentLanguage.ToString();
		// Every label is redrawn, because the new language can change both text and font.
		UpdateLanguage();
	}

	/// <summary>
	/// Plays the click sound and does nothing else.
	/// </summary>
	private void HelpButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
	}

	/// <summary>
	/// Plays the click sound and does nothing else.
	/// </summary>
	private void ChangeLogButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
	}

	private void FileTransferButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		// Opens the file transfer panel and closes this one.
		Singleton<PanelModel>.instance.CreateFileTransferPanel(null, null);
		this.Destroy();
	}

	private void GiftButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		gift = !gift;
		giftText.text = LocalizationModel.instance.GetLocalizedString("HAMSTER_GIFTS") + ": " + LocalizationModel.instance.GetLocalizedString(ON_OFF_IDS[System.Convert.ToInt32(gift)]);
		// The gift toggle is stored as GameModel.showVideoAdds.
		GameModel.instance.showVideoAdds = gift;
	}

	private void RateButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		// Opens the rate panel and closes this one.
		Singleton<PanelModel>.instance.CreateRateGamePanel();
		this.Destroy();
	}

	private void AccountDeleteButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		string title = "Account Delete";
		string message = "Are you sure you want to delete this account permanently? You cannot undo this action.";
		// The second step is passed as the callback to the confirmation panel, so it runs from
		// there and not straight from this click.
		Singleton<PanelModel>.instance.CreateConfirmationPanel(AccountDeleteButtonClicked2, null, null, message, title, false);

	}

	/// <summary>
	/// Builds an alert with the player ID and advertising ID. A non-empty auth token is appended as
	/// the removal token.
	/// </summary>
	private void AccountDeleteButtonClicked2(PanelScript iPanelScript)
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		string title = "Account Delete";
		string message = "Please email us at account-deletion@support.example with the following information to delete your account.\n\nPlayer ID: " + AccountModel.instance.playerID + "\nAD ID: " + AccountModel.GetAdvertisingID() + "\n";
        if (AccountModel.instance.authToken != string.Empty)
        {
            message += "Removal Token: "+ AccountModel.instance.authToken ;
        }

		var panel = Singleton<PanelModel>.instance.CreateAlertPanel(message, title, AlertPanelSize.Normal);
		// Halving the scale and setting a 1100 wrap width lets the long message fit the
		// normal-size alert.
		panel.description.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		panel.description.wordWrapWidth = 1100;
	}

	private void PrivacyButtonClicked()
	{
		// Opens the privacy URL from the server variables, with no click sound.
		Application.OpenURL(ServerVarsModel.privacyURL);
	}

	private void EvtaZoButtonDown()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		evtaZoButtonStartPress = Time.time;
	}
	
	/// <summary>
	/// Example: pressed at 10.0 and released at 13.9 does nothing; released at 14.0 or later, it
	/// opens the email panel.
	/// </summary>
	private void EvtaZoButtonUp()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		if(Time.time - evtaZoButtonStartPress >= 4f){
			if(AccountModel.AccountExists()){
				this.CreateSendEmailPanel();
			} else {
				// With no account, the email panel is passed to the login panel as a callback and
				// is not opened here.
				Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.CreateAccount, null, null, this.CreateSendEmailPanel, null);
			}
		}
	}

	private void CreateSendEmailPanel()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1f);
		Singleton<PanelModel>.instance.CreateAlertPanel("EMAIL_ISSUE", AlertPanelSize.Normal);
	}



}
