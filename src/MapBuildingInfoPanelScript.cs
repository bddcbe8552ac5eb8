/*
 * Shows the info panel for one map stage: a row of boss head buttons, the selected boss's name and
 * description, its unlock requirement, up to three rewards and a play or locked button.
 * InitializePanel must be called first; it loads the stage's head atlas, maps each boss button to
 * a boss ID, sets the head overlays, picks one head and hands off to SelectBoss. SelectBoss stores
 * the chosen BossInfo in panelBoss, switches the requirement, reward and play widgets by boss
 * state, then calls UpdateLanguage, which refills every text and rebuilds the requirement line
 * from panelBoss. The play button loads the stage and spawns that boss, the weapon shortcut jumps
 * to the weapon panel, and OnDestroy releases the head atlas.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapBuildingInfoPanelScript : AlertPanelScript {
	public tk2dTextMesh	bossText;
	public tk2dTextMesh	bossDescriptionText;
	public tk2dSprite	stageIcon;
	
	public GameObject selectedBossBG;
	public GameObject selectedBossArrow;
	/// <summary>
	/// Duration handed to Utils.MoveTo when the arrow moves to a newly selected head.
	/// </summary>
	private float arrowMovetime;
	
	
	public tk2dTextMesh		playButtonText;
	public tk2dUIItem 		playButton;
	public GameObject		playButtonBattle;
	public GameObject		lockedPlayButton;
	public tk2dTextMesh 	lockedPlayButtonText;
	
	/// <summary>
	/// These per-slot arrays are indexed the same way as bossButtons and the stage's boss list;
	/// InitializePanel touches only slots below both lengths.
	/// </summary>
	public tk2dSprite[] bossHead;
	
	public GameObject[] bossRed;
	public GameObject[] bossLock;
	
	public tk2dUIItem[] bossButtons;
	public tk2dTextMesh[] bossFightText;
	
	public tk2dUIItem		launchMainMenuButton;
	public tk2dSprite		launchMainMenuSprite;
	
	public GameObject requirements;
	public tk2dTextMesh requirementsText;
	public tk2dSprite requirementImageWeapon;
	public tk2dSprite requirementImageHUD;
	public tk2dTextMesh requirementString;
	public GameObject checkedRequirementsSprite;
	public GameObject uncheckedRequiremntsSprite;
	
	
	public GameObject rewards;
	public tk2dTextMesh rewardsText;
	/// <summary>
	/// Reward arrays are indexed by ShowReward's rewardNumber, which SelectBoss passes as 0, 1 and
	/// 2, so each needs at least three entries.
	/// </summary>
	public tk2dSprite[] rewardImagesHUD;
	public tk2dSprite[] rewardImagesWeaponPart;
	public tk2dTextMesh[] rewardTexts;
	public GameObject[] rewardCollected;
	
	Vector3 startPosition;
	/// <summary>
	/// panelStage is set once in InitializePanel; panelBoss is replaced on each SelectBoss and read
	/// by UpdateLanguage, the requirement builders, the weapon shortcut and the play button.
	/// </summary>
	StageID panelStage;
	BossInfo panelBoss;
	
	/// <summary>
	/// Maps each boss button to the boss in the same slot of the stage info; SelectBoss changes no
	/// widgets for a button missing from it.
	/// </summary>
	Dictionary<tk2dUIItem, BossID> bossButtonDic;

	/// <summary>
	/// Collection that ShowReward loads weapon-part reward sprites from, instead of the reward
	/// image's current collection.
	/// </summary>
	public tk2dSpriteCollectionData WeaponPartsCollectionData;
	
	public float originalZ = -75f;
	
	/// <summary>
	/// Left empty; the base Awake runs from Start instead, just before the base Start.
	/// </summary>
	protected override void Awake ()
	{
	}
	
	protected override void Start() {
		base.Awake();
		base.Start();
	}

	bool isInit = false;
	public void InitializePanel(Vector3 startPosition, StageID panelStage, BossID selectedBoss = BossID.None) {
		
		LoadHeadAtlas(panelStage);
		this.startPosition = startPosition;
		this.panelStage = panelStage;
		
		bossButtonDic = new Dictionary<tk2dUIItem, BossID>();
		
		// Each call adds these handlers again, so one call per panel keeps a single
		// PlayButtonPressed per click.
		playButton.OnClick += this.PlayButtonPressed;
		
		// Index of the head selected at the end; it stays 0 if the stage has no bosses or nothing
		// matches.
		int i = 0;
		
		
		// The weapon-panel shortcut is wired only when the server flag allows it; otherwise its
		// button is hidden.
		if(Singleton<ServerVarsModel>.instance.canDoWeaponButton) {
			launchMainMenuButton.OnClick += this.LaunchMainMenuButtonHandler;
		}
		else {
			launchMainMenuButton.gameObject.SetActive(false);
		}

		StageInfo stageInfo = Singleton<StageModel>.instance.GetStageInfo(this.panelStage);
		if(stageInfo != null && stageInfo.bosses != null) {
			// Slots past either the stage's boss count or the button count are skipped, so extra
			// buttons get no dictionary entry.
			for(int z = 0; z < stageInfo.bosses.Length && z < bossButtons.Length; z ++) {
				bossButtons[z].OnClickUIItem += this.BossButtonPressedHandler;
				bossButtonDic[bossButtons[z]] = stageInfo.bosses[z];
				SetUpHead(z,stageInfo.bosses[z]);
				BossState z_iBossState = Singleton<BossModel>.instance.GetBossInfo(stageInfo.bosses[z]).bossState;
				// Only Unlocked and Defeated change the lock and red overlays; any other state
				// leaves them as they were.
				if(z_iBossState == BossState.Unlocked) {//  bosses that are unlocked -> normal
					bossLock	[z].SetActive(false);
					bossRed		[z].SetActive(true);
				}
				else if (z_iBossState == BossState.Defeated) {// bosses that are defeated -> grey
					bossRed		[z].SetActive(false);
					bossLock	[z].SetActive(false);
				}
				// With no boss given, the first Unlocked boss becomes selectedBoss, after which
				// only this branch runs and just matches it again; before that, each Defeated boss
				// moves i forward. Example: states Defeated, Defeated, Unlocked, Locked give i =
				// 0, 1, 2 and stay at 2; Defeated, Locked, Locked end with i = 0.
				if(selectedBoss != BossID.None) {//have a boss selected
					if(stageInfo.bosses[z] == selectedBoss) {
						i = z;
					}
				}
				else {// no selected boss -> pick first one thats unlocked or defeated
					BossInfo bossInfo = Singleton<BossModel>.instance.GetBossInfo(stageInfo.bosses[z]);
					if(bossInfo != null) {
						if (bossInfo.bossState == BossState.Unlocked) {
							selectedBoss = stageInfo.bosses[z];
							i = z;
						}
						else if (bossInfo.bossState == BossState.Defeated) {
							i = z;
						}
					}
				}
			}
		}
		// Slot 0 is used when nothing was chosen, so bossButtons needs at least one entry.
		// SelectBoss also plays the click sound and fills all texts.
		SelectBoss(bossButtons[i]);
		// The arrow is placed by world x at once, while SelectBoss moves it by local x.
		selectedBossArrow.transform.position = new Vector3(bossButtons[i].transform.position.x,selectedBossArrow.transform.position.y,selectedBossArrow.transform.position.z);
		
		// Set after the first SelectBoss, so that call moves the arrow with a duration of 0 and
		// later clicks use 0.15.
		arrowMovetime = 0.15f;

		// The sprite name is StageIcon followed by the StageID name.
		Utils.ChangeSprite(stageIcon,"StageIcon" + panelStage.ToString());
		isInit = true;
	}
	
	/// <summary>
	/// Opens the weapon panel through the HUD and shows the category the selected boss's
	/// requirement points to, then closes this panel. Weapon requirements also scroll to that
	/// weapon's entry; category-count requirements show that category; every other requirement
	/// falls back to category 0.
	/// </summary>
	void LaunchMainMenuButtonHandler() {
		Singleton<HUD>.instance.MapMenuButtonClicked();
		WeaponPanel weaponPanel = Singleton<HUD>.instance.weaponsPanel.GetComponent<WeaponPanel>();
		
		int categoryNum = 0;
		if(panelBoss.unlockRequirement == BossUnlockRequirement.Weapon) {
			WeaponID weaponID;
			Utils.TryConvert<WeaponID>(panelBoss.unlockID, out weaponID);
			WeaponInfo weaponInfo = Singleton<WeaponModel>.instance.GetWeaponInfo(weaponID);
			
			// Passing true includes inactive items, since the category list may not be the active
			// one yet.
			WeaponPanelItem[] weaponPanelItems = weaponPanel.weaponScrollLists[(int)weaponInfo.weaponCategory].gameObject.transform.GetComponentsInChildren<WeaponPanelItem>(true);
			WeaponPanelItem requiredPanelItem = null;
			foreach(WeaponPanelItem weaponPanelItem in weaponPanelItems) {
				if(weaponPanelItem.weapon == weaponID) {
					requiredPanelItem = weaponPanelItem;
					break;
				}
			}
			
			// The scroll target is the item's parent UIListItemContainer, so requiredPanelItem has
			// to be found in the list above.
			weaponPanel.weaponScrollLists[(int)weaponInfo.weaponCategory].ScrollToItem(requiredPanelItem.transform.parent.GetComponent<UIListItemContainer>(), 0);
			categoryNum = (int)weaponInfo.weaponCategory;
		}
		else if(panelBoss.unlockRequirement == BossUnlockRequirement.WeaponCategoryCount) {
			WeaponCategory weaponCategory;
			Utils.TryConvert<WeaponCategory>(panelBoss.unlockID, out weaponCategory);
			categoryNum = (int)weaponCategory;
		}
		
		// Exactly one scroll list is left active, the one whose index equals categoryNum, and the
		// category tab group is set to match.
		for(int i = 0; i < weaponPanel.weaponScrollLists.Length; i++) {
			weaponPanel.weaponScrollLists[i].gameObject.SetActive(i == categoryNum);
		}
		weaponPanel.weaponCategoriesGroup.SelectedIndex = categoryNum;
		
		// SmallCloseButtonHandler comes from the base panel and closes this panel after the weapon
		// panel is set up.
		this.SmallCloseButtonHandler();
	}
	

	void BossButtonPressedHandler(tk2dUIItem sender) {
		SelectBoss(sender);
	}
	
	/// <summary>
	/// Moves the highlight and arrow to the pressed head, loads its BossInfo into panelBoss and
	/// switches widgets by state: Locked shows the unchecked requirement and the locked play
	/// button; None and Unlocked show the checked requirement and the play button; the remaining
	/// states show rewards as collected and hide the battle marker.
	/// </summary>
	public void SelectBoss(tk2dUIItem sender) {
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick,1.0f);
		// A button not in bossButtonDic changes no widgets, but UpdateLanguage below still runs
		// with the previous panelBoss.
		if(bossButtonDic.ContainsKey(sender)) {
			float x;
			Vector3 senderlocal = sender.transform.localPosition;
			x = senderlocal.x;
			selectedBossBG.transform.localPosition = new Vector3(x,selectedBossBG.transform.localPosition.y,selectedBossBG.transform.localPosition.z);
			Utils.MoveTo(selectedBossArrow,new Vector3(x,selectedBossArrow.transform.localPosition.y,selectedBossArrow.transform.localPosition.z),arrowMovetime);
			panelBoss = Singleton<BossModel>.instance.GetBossInfo(bossButtonDic[sender]);
			if(panelBoss != null) {
				// A locked boss's requirement line is built here and again by UpdateLanguage at
				// the end of this method.
				if (panelBoss.bossState == BossState.Locked) {
					requirements.SetActive(true);
					
					setRequirementsCheckboxSprite(false);
					
					SetUpBossRequirement(panelBoss);
					
					playButton.gameObject.SetActive(false);
					
					setPlayButtonSprite(false);
				}
				else if(panelBoss.bossState == BossState.None) {
					rewards.SetActive(true);
					requirements.SetActive(true);
					
					setRequirementsCheckboxSprite(true);
					setPlayButtonSprite(true);
				}
				else if(panelBoss.bossState == BossState.Unlocked) {
					playButton.gameObject.SetActive(true);
					playButtonBattle.gameObject.SetActive(true);
					requirements.SetActive(true);
					
					setRequirementsCheckboxSprite(true);
					
					setPlayButtonSprite(true);
				}
				else {
					requirements.SetActive(true);
					setRequirementsCheckboxSprite(true);
					ShowReward(panelBoss.rewardType1,panelBoss.rewardCount1,panelBoss.rewardID1,0,true);
					ShowReward(panelBoss.rewardType2,panelBoss.rewardCount2,panelBoss.rewardID2,1,true);
					ShowReward(panelBoss.rewardType3,panelBoss.rewardCount3,panelBoss.rewardID3,2,true);
					playButtonBattle.SetActive(false);
					
					setPlayButtonSprite(true);
				}
				
				// These three calls run for every state and set the collected marks from the
				// Defeated state alone, so they override the marks drawn in the last branch above.
				bool isCollected = panelBoss.bossState == BossState.Defeated;
				ShowReward(panelBoss.rewardType1,panelBoss.rewardCount1,panelBoss.rewardID1,0, isCollected);
				ShowReward(panelBoss.rewardType2,panelBoss.rewardCount2,panelBoss.rewardID2,1, isCollected);
				ShowReward(panelBoss.rewardType3,panelBoss.rewardCount3,panelBoss.rewardID3,2, isCollected);
			}
		}
		
		// UpdateLanguage does not read its argument, so passing English here does not force
		// English text.
		UpdateLanguage(Language.English);
	}
	
	/// <summary>
	/// The checked and unchecked requirement marks are always opposite.
	/// </summary>
	void setRequirementsCheckboxSprite(bool flag) {
		checkedRequirementsSprite.SetActive(flag);
		uncheckedRequiremntsSprite.SetActive(!flag);
	}
	/// <summary>
	/// Shows either the play button or the locked play button, never both.
	/// </summary>
	void setPlayButtonSprite(bool flag) {
		playButton.gameObject.SetActive(flag);
		lockedPlayButton.gameObject.SetActive(!flag);
	}
	
	/// <summary>
	/// Refills every localized text from panelStage and panelBoss and rebuilds the requirement
	/// line, so panelBoss must be set before it runs; the language argument is not read.
	/// </summary>
	protected override void UpdateLanguage(Language language) {
		LocalizationModel localizationModel = Singleton<LocalizationModel>.instance;
		foreach(tk2dTextMesh fightText in bossFightText) {
			localizationModel.SetFontSpecial_FightText(fightText,false);
			fightText.text = localizationModel.GetLocalizedString("FIGHT");
		}
		
		localizationModel.SetFont(title);
		title.text = localizationModel.GetLocalizedString(panelStage.ToString());
		
		localizationModel.SetFont(description);
		description.text = localizationModel.GetLocalizedString(panelStage.ToString() + "_DESCRIPTION");
		
		// The boss name is always fetched in English, unlike its description; the requirement
		// messages do the same.
		bossText.text = localizationModel.GetLocalizedString(panelBoss.bossID.ToString(), Language.English);
		localizationModel.SetFont(bossDescriptionText);
		bossDescriptionText.text = localizationModel.GetLocalizedString(panelBoss.bossID.ToString() + "_DESCRIPTION");
		
		localizationModel.SetFont(requirementsText);
		requirementsText.text = localizationModel.GetLocalizedString("REQUIREMENTS");
		
		localizationModel.SetFont(rewardsText);
		
		
		
		
		localizationModel.SetFont(playButtonText);
		localizationModel.SetFont(lockedPlayButtonText);
		// Only a Defeated boss sets the locked caption; other states leave lockedPlayButtonText as
		// it was.
		if(panelBoss != null && panelBoss.bossState == BossState.Defeated) {
			rewardsText.text = localizationModel.GetLocalizedString("REWARDS_COLLECTED");
			playButtonText.text = localizationModel.GetLocalizedString("PLAY");
			lockedPlayButtonText.text = localizationModel.GetLocalizedString("LOCKED");
		}
		else {
			rewardsText.text = localizationModel.GetLocalizedString("REWARDS");
			playButtonText.text = localizationModel.GetLocalizedString("BATTLE");
		}
		
		// Rebuilding here is what puts the requirement line into the current language after a
		// language change.
		SetUpBossRequirement(panelBoss);
	}
	
	/// <summary>
	/// Picks one builder per unlock type; the weapon-based types show the shortcut sprite to the
	/// weapon panel, while Level and BossTrophy hide it. An unlock type not listed leaves the
	/// requirement widgets from the previous boss.
	/// </summary>
	public void SetUpBossRequirement(BossInfo bossInfo) {
		if(bossInfo.unlockRequirement == BossUnlockRequirement.None) {
			SetTypeNoRequirement();
		}
		else if(bossInfo.unlockRequirement == BossUnlockRequirement.Weapon) {
			SetTypeWeaponRequired(bossInfo.unlockID);
			launchMainMenuSprite.gameObject.SetActive(true);
		}
		else if(bossInfo.unlockRequirement == BossUnlockRequirement.WeaponCount) {
			SetTypeWeaponCountRequired(bossInfo.unlockCount);
			launchMainMenuSprite.gameObject.SetActive(true);
		}
		else if(bossInfo.unlockRequirement == BossUnlockRequirement.WeaponCategoryCount) {
			SetTypeWeaponCategoryCountRequired(bossInfo.unlockID, bossInfo.unlockCount);
			launchMainMenuSprite.gameObject.SetActive( true);
		}
		else if(bossInfo.unlockRequirement == BossUnlockRequirement.Level) {
			SetTypeLevelRequired(bossInfo.unlockCount);
			launchMainMenuSprite.gameObject.SetActive(false);
		}
		else if(bossInfo.unlockRequirement == BossUnlockRequirement.BossTrophy) {
			SetTypeBossTrophyRequired(bossInfo.unlockCount);
			launchMainMenuSprite.gameObject.SetActive(false);
		}
		
	}
	
	void SetTypeNoRequirement() {
		setRequirementsCheckboxSprite(true);
		
		requirementImageWeapon.gameObject.SetActive(false);
		requirementImageHUD.gameObject.SetActive(false);
		launchMainMenuSprite.gameObject.SetActive(false);
		// This literal is not looked up in the localization table, so it shows as None in every
		// language.
		requirementString.text = "None";
	}
	
	void SetTypeWeaponRequired(string requiredWeapon) {
		LocalizationModel localizationModel = Singleton<LocalizationModel>.instance;
		
		requirementImageWeapon.gameObject.SetActive(true);
		requirementImageHUD.gameObject.SetActive(false);
		requirementImageWeapon.SetSprite("weaponIcon" + requiredWeapon);
		
		// ^C followed by eight hex digits is a tk2d inline color code; the message starts in the
		// first color, the boss name in [YYY] gets the second, and the first is appended after the
		// whole message.
		string requirementMessage = "^C000000ff" + localizationModel.GetLocalizedString("BOSS_REQUIREMENT_OWN");
		// [XXX] gets the localized weapon name, looked up under the weapon ID followed by _WEAPON.
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[XXX]",localizationModel.GetLocalizedString(requiredWeapon + "_WEAPON"));
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[YYY]","^C1a7415ff" + localizationModel.GetLocalizedString(panelBoss.bossID.ToString(), Language.English)) + "^C000000ff";
		localizationModel.SetFont(requirementString);
		requirementString.text = requirementMessage;
	}
	void SetTypeWeaponCountRequired(int requiredWeaponNum) {
		LocalizationModel localizationModel = Singleton<LocalizationModel>.instance;
		
		requirementImageWeapon.gameObject.SetActive(true);
		requirementImageHUD.gameObject.SetActive(false);
		requirementImageWeapon.SetSprite("weaponIconDefault");
		
		string requirementMessage = "^C000000ff" + localizationModel.GetLocalizedString("BOSS_REQUIREMENT_OWN_MULT");
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[ZZZ]",requiredWeaponNum.ToString());
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[XXX]",localizationModel.GetLocalizedString("WEAPONS2"));
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[YYY]","^C1a7415ff" + localizationModel.GetLocalizedString(panelBoss.bossID.ToString(), Language.English)) + "^C000000ff";
		
		// Appends progress in brackets: 3 unlocked weapons of 5 required reads as the localized
		// OWN word, then 3/5.
		requirementMessage += "(" + localizationModel.GetLocalizedString("OWN") + ": " + Singleton<WeaponModel>.instance.numUnlockedWeapon + "/" + requiredWeaponNum + ")";
		
		localizationModel.SetFont(requirementString);
		requirementString.text = requirementMessage;
	}
	void SetTypeWeaponCategoryCountRequired(string requiredWeaponCategory, int count) {
		LocalizationModel localizationModel = Singleton<LocalizationModel>.instance;
		
		requirementImageHUD.gameObject.SetActive(true);
		requirementImageWeapon.gameObject.SetActive(false);
		// Icon name and text key both come from the category string stored in unlockID.
		requirementImageHUD.SetSprite("weaponCategory" + requiredWeaponCategory + "Icon");
		
		string requirementMessage = "^C000000ff" + localizationModel.GetLocalizedString("BOSS_REQUIREMENT_OWN_MULT");
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[ZZZ]",count.ToString());
		
		string localizedCount = localizationModel.GetLocalizedString(requiredWeaponCategory + "_CATEGORY_WEAPONS");
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[XXX]",localizedCount);
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[YYY]","^C1a7415ff" + localizationModel.GetLocalizedString(panelBoss.bossID.ToString(), Language.English)) + "^C000000ff";
		
		// The progress suffix is added only when the string parses to a WeaponCategory; otherwise
		// the message ends after the boss name.
		object weaponCategoryEnum = Utils.GetEnum(typeof(WeaponCategory), requiredWeaponCategory);
		if(weaponCategoryEnum != null) {
			WeaponCategory weaponCategory = (WeaponCategory)weaponCategoryEnum;
			requirementMessage += "(" + localizationModel.GetLocalizedString("OWN") + ": " + Singleton<WeaponModel>.instance.GetWeaponCategoryCount(weaponCategory) + "/" + count + ")";
		}
		
		localizationModel.SetFont(requirementString);
		requirementString.text = requirementMessage;
	}
	
	void SetTypeLevelRequired(int requiredLevel) {
		LocalizationModel localizationModel = Singleton<LocalizationModel>.instance;
		
		requirementImageHUD.gameObject.SetActive(true);
		requirementImageWeapon.gameObject.SetActive(false);
		requirementImageHUD.SetSprite("levelUpPanelTopIcon");
		// This 0.6 scale stays on requirementImageHUD for any requirement shown on it later in
		// this panel, since the category builder does not set the scale.
		requirementImageHUD.gameObject.transform.localScale = new Vector3(.6f, .6f, 1f);
		
		string requirementMessage = "^C000000ff" + localizationModel.GetLocalizedString("BOSS_REQUIREMENT_LEVEL");
		// The level template has only [XXX] for the level and [YYY] for the boss, with no [ZZZ]
		// count.
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[XXX]",requiredLevel.ToString());
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[YYY]","^C1a7415ff" + localizationModel.GetLocalizedString(panelBoss.bossID.ToString(), Language.English)) + "^C000000ff";
		localizationModel.SetFont(requirementString);
		requirementString.text = requirementMessage;
	}
	
	void SetTypeBossTrophyRequired(int bossTrophyRequired) {
		LocalizationModel localizationModel = Singleton<LocalizationModel>.instance;
		
		requirementImageHUD.gameObject.SetActive(true);
		requirementImageWeapon.gameObject.SetActive(false);
		requirementImageHUD.SetSprite("BossTrophyIcon");
		requirementImageHUD.gameObject.transform.localScale = new Vector3(.6f, .6f, 1f);
		
		// Reuses the multi-count template with [ZZZ] as the trophy count and [XXX] as the
		// localized trophy word.
		string requirementMessage = "^C000000ff" + localizationModel.GetLocalizedString("BOSS_REQUIREMENT_OWN_MULT");
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[ZZZ]",bossTrophyRequired.ToString());
		
		string localizedCount = localizationModel.GetLocalizedString("BOSS_TROPHIES");
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[XXX]",localizedCount);
		requirementMessage = Utils.ReplaceStringInString(requirementMessage,"[YYY]","^C1a7415ff" + localizationModel.GetLocalizedString(panelBoss.bossID.ToString(), Language.English)) + "^C000000ff";
		
		localizationModel.SetFont(requirementString);
		requirementString.text = requirementMessage;
	}
	
	/// <summary>
	/// Fills reward slot rewardNumber: None hides both images and clears the count, WeaponPart uses
	/// the weapon-part collection, and every other type uses the HUD image with a fixed sprite per
	/// type. The collected mark follows isCollected in all cases, even for an empty slot.
	/// </summary>
	void ShowReward(BossRewardType rewardType, int count, WeaponPartID rewardID, int rewardNumber, bool isCollected) {
		if(rewardType == BossRewardType.None) {
			rewardImagesHUD[rewardNumber].gameObject.SetActive(false);
			rewardImagesWeaponPart[rewardNumber].gameObject.SetActive(false);
			rewardTexts[rewardNumber].text = string.Empty;
		}
		else if(rewardType == BossRewardType.WeaponPart) {
			rewardImagesHUD[rewardNumber].gameObject.SetActive(false);
			rewardImagesWeaponPart[rewardNumber].SetSprite(WeaponPartsCollectionData,"weaponPart" + rewardID.ToString());
			rewardImagesWeaponPart[rewardNumber].gameObject.SetActive(true);
			rewardTexts[rewardNumber].text = count.ToString();
		}
		else {
			rewardImagesWeaponPart[rewardNumber].gameObject.SetActive(false);
			rewardTexts[rewardNumber].text = count.ToString();
			rewardImagesHUD[rewardNumber].gameObject.SetActive(true);
			// Scale and position are reset each time because the trophy case below shrinks and
			// lowers the image, and the same slot can show another type for the next boss.
			rewardImagesHUD[rewardNumber].scale = new Vector3(1,1,1);
			rewardImagesHUD[rewardNumber].transform.localPosition = new Vector3(0,0,0);
			
			// A type not in this list keeps whatever sprite the HUD image already had.
			if(rewardType == BossRewardType.Coins) {
				rewardImagesHUD[rewardNumber].SetSprite("goldIcon");
			}
			else if(rewardType == BossRewardType.Diamonds) {
				rewardImagesHUD[rewardNumber].SetSprite("diamondIcon");
			}
			else if(rewardType == BossRewardType.Hearts) {
				rewardImagesHUD[rewardNumber].SetSprite("heartIcon");
			}
			else if(rewardType == BossRewardType.BossTrophy) {
				rewardImagesHUD[rewardNumber].SetSprite("BossTrophyIcon");
				rewardImagesHUD[rewardNumber].scale = new Vector3(.6f,.6f,.6f);
				rewardImagesHUD[rewardNumber].transform.localPosition = new Vector3(0,-.16f,0);
			}
			
		}
		
		rewardCollected[rewardNumber].SetActive(isCollected);
	}
	
	void PlayButtonPressed() {
		AudioController.instance.PlayUISound(SoundEnum.soundGetItem,1.0f);
		// With no boss selected only the sound plays.
		if(panelBoss != null) {
			// The loading screen runs this callback; Unity's Destroy takes effect after the
			// current frame, so panelStage and panelBoss can still be read in the next lines. The
			// boss spawns at the origin with the default max HP under the player's login name.
			Singleton<HUD>.instance.ShowLoadingScreen(delegate(){
				Destroy(this.gameObject);
				Singleton<StageController>.instance.LoadStage(panelStage);
				Singleton<BossController>.instance.SpawnBoss(panelBoss.bossID, Singleton<AccountModel>.instance.loginName, Vector3.zero, BossScript.DEFAULT_MAX_HP, 0);
			});
		}
	}
	
	public GameObject currentIconCollection { get; private set; }
	public Texture currentIconTexture { get; private set; }
	
	/// <summary>
	/// Head sprites are named by the BossID and read from the atlas LoadHeadAtlas loaded, so
	/// LoadHeadAtlas must run first.
	/// </summary>
	void SetUpHead(int iIndex, BossID iHead) {
		tk2dSpriteCollectionData currentCustomizationCollectionData = GetCurrentCollectionData();
		bossHead[iIndex].SetSprite(currentCustomizationCollectionData,iHead.ToString());
	}
	
	void LoadHeadAtlas(StageID iStage) {
		// Three stages share one map atlas: stage values 1 to 3 give map 1 and 4 to 6 give map 2;
		// stage 5 gives (5 + 2) / 3 = 2 and loads Map2HeadCollection.
		int map = ((int)iStage + 2) / 3;
		string assetDir = "Map" + map + "HeadCollection";
		currentIconCollection = Resources.Load("Collections/" + assetDir + " Data/" + assetDir) as GameObject;
		currentIconTexture = Resources.Load("Collections/" + assetDir + " Data/atlas0") as Texture;
	
		// The loaded atlas0 texture is put on the collection's first material before any head
		// sprite uses it.
		currentIconCollection.GetComponent<tk2dSpriteCollectionData>().materials[0].mainTexture = currentIconTexture;
	}
	
	tk2dSpriteCollectionData GetCurrentCollectionData() {
		tk2dSpriteCollectionData currentCustomizationCollectionData = null;
		// Returns null when the loaded object has no tk2dSpriteCollectionData.
		if(currentIconCollection.GetComponent<tk2dSpriteCollectionData>()) {
			currentCustomizationCollectionData = currentIconCollection.GetComponent<tk2dSpriteCollectionData>();
		}
		
		return currentCustomizationCollectionData;
	}
	
	void UnloadCurrentCustomizationAtlas() {
		// Unloads the texture on the collection's first material, the one LoadHeadAtlas assigned,
		// then drops the reference.
		Resources.UnloadAsset(currentIconCollection.GetComponent<tk2dSpriteCollectionData>().materials[0].mainTexture);
		currentIconCollection = null;
	}
	
	/// <summary>
	/// Runs on any destruction of the panel, including the Destroy in PlayButtonPressed, removing
	/// the language handler and releasing the head atlas.
	/// </summary>
	protected override void OnDestroy() {
		Singleton<GameController>.instance.LanguageChangedDelegate -= UpdateLanguage;
		UnloadCurrentCustomizationAtlas();
		stageIcon = null;
	}
	
}
