/*
 * Shows the player's account details, level, XP and progress stats in a panel, and lets the player
 * close it, open the login panel to create or edit an account, or link and unlink Facebook. Awake
 * wires every button before base.Awake runs, and Initialize must be called afterwards to fill the
 * text from the account, player, boss, map and weapon singletons. The facebookLinked flag, set
 * only by FacebookLinked and FacebookUnlinked, decides whether the Facebook button starts a link
 * request or opens the unlink flow. Buttons that hand over to another panel create it first and
 * then destroy this one.
 */
using UnityEngine;

public class PlayerInfoPanel : PanelScript
{
	public tk2dUIItem closeButton;
	public tk2dUIItem bigCloseButton;

	public GameObject playerAccountInfo;
	public tk2dTextMesh playerNameText;
	public tk2dTextMesh playerEmailText;
	public GameObject facebookIcon;

	public tk2dUIItem createAccountButton;
	public tk2dTextMesh createAccountLabel;
	public tk2dUIItem editAccountButton;
	public tk2dTextMesh editAccountLabel;

	public tk2dUIItem facebookButton;
	public tk2dTextMesh facebookText;

	public tk2dTextMesh levelText;
	public tk2dTextMesh xpText;
	public tk2dSprite xpBarSprite;

	public tk2dTextMesh bossKillsLabel;
	public tk2dTextMesh bossKillsText;
	public tk2dTextMesh bonusEarnRateLabel;
	public tk2dTextMesh bonusEarnRateText;
	public tk2dTextMesh mapsUnlockedLabel;
	public tk2dTextMesh mapsUnlockedText;
	public tk2dTextMesh weaponsUnlockedLabel;
	public tk2dTextMesh weaponsUnlockedText;

	public BossLWFSprite lwf;

	/// <summary>
	/// True after FacebookLinked and false after FacebookUnlinked; FacebookButtonClicked reads it
	/// to choose between linking and unlinking.
	/// </summary>
	private bool facebookLinked;

	/// <summary>
	/// Both close buttons only play the click and destroy the panel. The account buttons open the
	/// login panel in the matching mode before destroying this one, so the new panel already exists
	/// when this one goes.
	/// </summary>
	protected override void Awake()
	{
		closeButton.OnClick += delegate
		{
			AudioController.instance.PlaySound(SoundEnum.soundButtonClick);
			Destroy();
		};
		bigCloseButton.OnClick += delegate
		{
			AudioController.instance.PlaySound(SoundEnum.soundButtonClick);
			Destroy();
		};
		createAccountButton.OnClick += delegate
		{
			AudioController.instance.PlaySound(SoundEnum.soundButtonClick);
			Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.CreateAccount, null, null, null, null);
			Destroy();
		};
		editAccountButton.OnClick += delegate
		{
			AudioController.instance.PlaySound(SoundEnum.soundButtonClick);
			Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.EditAccount, null, null, null, null);
			Destroy();
		};
		facebookButton.OnClick += FacebookButtonClicked;

		base.Awake();
	}

	/// <summary>
	/// Fills every label from the current models and should be called once the panel exists. With
	/// no account, the account block and edit button are hidden and the create button is shown;
	/// with an account, only the name and email are set, so the buttons keep whatever state the
	/// scene gave them.
	/// </summary>
	public void Initialize()
	{
		if (AccountModel.AccountExists())
		{
			playerNameText.text = Singleton<AccountModel>.instance.loginName;
			playerEmailText.text = Singleton<AccountModel>.instance.emailAddress;
		}
		else
		{
			playerAccountInfo.SetActive(false);
			createAccountButton.gameObject.SetActive(true);
			editAccountButton.gameObject.SetActive(false);
		}
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		// For some languages Utils.BoundText is applied with a per-language factor before SetFont
		// and the text are set; each label below follows the same order of bound, font, then text.
		if (instance.currentLanguage == Language.Danish)
		{
			Utils.BoundText(bossKillsLabel, 0.4f);
		}
		instance.SetFont(bossKillsLabel);
		bossKillsLabel.text = instance.GetLocalizedString("BOSS_KILLS");
		if (instance.currentLanguage == Language.Danish)
		{
			Utils.BoundText(bonusEarnRateLabel, 0.3f);
		}
		else if (instance.currentLanguage == Language.German)
		{
			Utils.BoundText(bonusEarnRateLabel, 0.3f);
		}
		else if (instance.currentLanguage == Language.Spanish)
		{
			Utils.BoundText(bonusEarnRateLabel, 0.3f);
		}
		instance.SetFont(bonusEarnRateLabel);
		bonusEarnRateLabel.text = instance.GetLocalizedString("BONUS_EARN_RATE");
		if (instance.currentLanguage == Language.Russian)
		{
			Utils.BoundText(mapsUnlockedLabel, 0.33f);
		}
		instance.SetFont(mapsUnlockedLabel);
		mapsUnlockedLabel.text = instance.GetLocalizedString("MAPS_UNLOCKED");
		if (instance.currentLanguage == Language.Russian)
		{
			Utils.BoundText(weaponsUnlockedLabel, 0.33f);
		}
		instance.SetFont(weaponsUnlockedLabel);
		weaponsUnlockedLabel.text = instance.GetLocalizedString("WEAPONS_UNLOCKED");
		instance.SetFont(editAccountLabel);
		editAccountLabel.text = instance.GetLocalizedString("EDIT_ACCOUNT");
		if (instance.currentLanguage == Language.Japanese || instance.currentLanguage == Language.Dutch || instance.currentLanguage == Language.German || instance.currentLanguage == Language.Russian)
		{
			Utils.BoundText(createAccountLabel, 0.4f);
		}
		instance.SetFont(createAccountLabel);
		createAccountLabel.text = instance.GetLocalizedString("CREATE_ACCOUNT_BUTTON");
		levelText.text = "Lvl " + Singleton<PlayerModel>.instance.level.ToString();
		// XP is cast to int before the division. For example, xp 150 with LevelUpXP 400 shows
		// "150/400" and sets the bar's x scale to 0.375, leaving y and z at 1.
		int num = (int)Singleton<PlayerModel>.instance.xp;
		int levelUpXP = Singleton<PlayerModel>.instance.LevelUpXP;
		float num2 = (float)num / (float)levelUpXP;
		xpText.text = num + "/" + levelUpXP;
		xpBarSprite.scale = new Vector3(num2, 1f, 1f);
		bossKillsText.text = Singleton<BossModel>.instance.bossKills.ToString();
		// bonusEarnRate is shown as a percentage, so a rate of 0.25 becomes "25%".
		bonusEarnRateText.text = (float)Singleton<PlayerModel>.instance.bonusEarnRate * 100f + "%";
		mapsUnlockedText.text = Singleton<MapModel>.instance.UnlockedMapsCount + "/" + Singleton<MapModel>.instance.TotalMapsCount;
		weaponsUnlockedText.text = Singleton<WeaponModel>.instance.numUnlockedWeapon + "/" + Singleton<WeaponModel>.instance.numWeapon;
		// Matches the Facebook icon and label to the saved link state, which also sets
		// facebookLinked for the first click.
		if (Singleton<AccountModel>.instance.isLinkedToFacebook)
		{
			FacebookLinked();
		}
		else
		{
			FacebookUnlinked();
		}
		// lwf is optional and is only initialised when it is assigned in the scene.
		if (lwf != null)
		{
			lwf.Initialize();
		}
	}

	/// <summary>
	/// When not linked and no account exists, the login panel opens in create mode and this panel
	/// closes. With an account, a Facebook access token is fetched and sent to the server while a
	/// screen blocker covers the HUD. When already linked, the login panel opens in unlink mode
	/// with FacebookUnlinked passed as its callback, so the label flips only after that flow
	/// reports back.
	/// </summary>
	private void FacebookButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick);
		if (!facebookLinked)
		{
			if (!AccountModel.AccountExists())
			{
				Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.CreateAccount, null, null, null, null);
				Destroy();
			}
			else
			{
				AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
				Singleton<FacebookController>.instance.GetAccessToken(delegate(string token)
				{
					// The blocker id is captured so the server callback removes exactly this
					// blocker, whatever the response.
					int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
					ServerAPI.LinkFacebook(token, delegate(ServerResponse response)
					{
						Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
						// On success the Facebook user id is stored, the save is written, a
						// notification is shown and the button switches to unlink. A 401 opens a
						// relogin panel that retries this same method; a 409 logs out of Facebook
						// and shows an "already linked" alert; any other error shows the server's
						// message.
						if (response.IsSuccess)
						{
							Singleton<AccountModel>.instance.facebookID = FacebookController.GetUserID();
							Singleton<SaveModel>.instance.Save(true);
							Singleton<NotificationModel>.instance.CreateNotification("FB_LINK_SUCCESS");
							FacebookLinked();
						}
						else if (response.ErrorCode == "401")
						{
							Singleton<PanelModel>.instance.CreateReloginPanel(FacebookButtonClicked);
						}
						else if (response.ErrorCode == "409")
						{
							Singleton<FacebookController>.instance.Logout();
							Singleton<PanelModel>.instance.CreateAlertPanel("FB_ALREADY_LINKED", AlertPanelSize.Normal);
						}
						else
						{
							Singleton<PanelModel>.instance.CreateAlertPanel(response.ErrorMessage, AlertPanelSize.Normal);
						}
					});
				}, delegate
				{
					Singleton<PanelModel>.instance.CreateAlertPanel("FB_LINK_FAIL", AlertPanelSize.Normal);
				});
			}
		}
		else
		{
			Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.UnlinkFacebook, null, null, FacebookUnlinked, null);
		}
	}

	/// <summary>
	/// Differs from FacebookUnlinked only in the flag value, the icon's visibility and the label
	/// key, so changes to one usually belong in both.
	/// </summary>
	private void FacebookLinked()
	{
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		facebookLinked = true;
		facebookIcon.SetActive(true);
		if (instance.currentLanguage == Language.Danish || instance.currentLanguage == Language.Italian)
		{
			Utils.BoundText(facebookText, 0.3f);
		}
		instance.SetFont(facebookText);
		facebookText.text = instance.GetLocalizedString("FACEBOOK_UNLINK");
	}

	private void FacebookUnlinked()
	{
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		facebookLinked = false;
		facebookIcon.SetActive(false);
		if (instance.currentLanguage == Language.Danish || instance.currentLanguage == Language.Italian)
		{
			Utils.BoundText(facebookText, 0.3f);
		}
		instance.SetFont(facebookText);
		facebookText.text = instance.GetLocalizedString("FACEBOOK_LINK");
	}

	/// <summary>
	/// Every destruction of the panel, whichever path caused it, plays a UI click before the base
	/// cleanup runs.
	/// </summary>
	protected override void OnDestroy()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		base.OnDestroy();
	}
}
