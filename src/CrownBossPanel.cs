/*
 * Shows the crown boss streak calendar and lets the player start today's fight. On Start it first
 * updates the streak day through CheckCrownBossDay. It then creates one calendar item per position
 * slot, highlights and selects the current day, and fills the info column with that day's reward.
 * Clicking an item calls back into SelectCalendarItem to show that day's reward instead. Engaging
 * is disabled while the boss is on cooldown or a battle is running, and during cooldown a
 * repeating timer shows the time left until the next day.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CrownBossPanel : PanelScript
{
	public tk2dUIItem smallCloseButton;

	public tk2dTextMesh titleText;

	public tk2dUIItem enageButton;
	public tk2dBaseSprite engageButtonSprite;
	public tk2dTextMesh enageButtonText;
	public tk2dTextMesh infoColumnDayText;
	public tk2dTextMesh infoTimeTitle;
	public tk2dTextMesh infoColumnTimerText;
	public tk2dSprite rewardIcon;
	public tk2dTextMesh rewardAmount;

	public Color currentDayColour;

	public GameObject calendarItemPrefab;
	public List<tk2dBaseSprite> calendarItemPositions;
	private List<CrownBossPanelCalendarItem> calendarItems;
	private CrownBossPanelCalendarItem currentCalendarItem;

	public tk2dTextMesh notifactionDescription;
	public tk2dUIItem notifactionButton;
	public GameObject yesSprite;
	public GameObject noSprite;

	/// <summary>
	/// Hooks up the three button handlers; Destroy removes the same three.
	/// </summary>
	protected override void Awake()
	{
		smallCloseButton.OnClick += CloseButtonClicked;
		enageButton.OnClick += EngageButtonClicked;
		notifactionButton.OnClick += NotifactionButtonClicked;
	}

	protected override void Start()
	{
		base.Start();

		Initialize();
	}

	public override void Destroy()
	{
		base.Destroy();

		smallCloseButton.OnClick -= CloseButtonClicked;
		enageButton.OnClick -= EngageButtonClicked;
		notifactionButton.OnClick -= NotifactionButtonClicked;
	}

	private void Initialize()
	{
        // Updates the day first, so the title, the highlight and the tinting in each calendar item
        // all use the current streak day.
        Singleton<CrownBossModel>.instance.CheckCrownBossDay();

		LocalizationModel localization = Singleton<LocalizationModel>.instance;

		localization.SetFont(titleText);
		titleText.text = localization.GetLocalizedString("CROWN_BOSS") + " : " + localization.GetLocalizedString("DAY") + " " + Singleton<CrownBossModel>.instance.currentCrownBossDay;
		localization.SetFont(enageButtonText);
		enageButtonText.text = localization.GetLocalizedString("ENGAGE");

		localization.SetFont(notifactionDescription);
		notifactionDescription.text = localization.GetLocalizedString("CROWN_BOSS_NOTIFICATION");

		if (Singleton<CrownBossModel>.instance.crownBossNotificationsEnabled)
		{
			yesSprite.SetActive(true);
			noSprite.SetActive(false);
		} 
		else 
		{
			yesSprite.SetActive(false);
			noSprite.SetActive(true);
		}

		calendarItems = new List<CrownBossPanelCalendarItem>();

		// Each item's day is its slot index plus one, so slot 0 is day 1.
		for (int i = 0; i < calendarItemPositions.Count; i++)
		{
			GameObject calendarItemGO = (GameObject)Instantiate(calendarItemPrefab);
			calendarItemGO.transform.parent = calendarItemPositions[i].gameObject.transform;
			calendarItemGO.transform.localPosition = Vector3.back;

			calendarItems.Add(calendarItemGO.GetComponent<CrownBossPanelCalendarItem>());
			calendarItems[i].Initialize(this, i + 1);
		}

		// Day N maps to slot N-1, so currentCrownBossDay must not exceed the number of slots.
		calendarItemPositions[Singleton<CrownBossModel>.instance.currentCrownBossDay-1].color = currentDayColour;

		currentCalendarItem = calendarItems[Singleton<CrownBossModel>.instance.currentCrownBossDay - 1];
		currentCalendarItem.SelectBox(true);

		UpdateInfoColumn(Singleton<CrownBossModel>.instance.currentCrownBossDay);

		if (Singleton<CrownBossModel>.instance.IsCrownBossAvailable())
		{
			infoColumnTimerText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("NOW") + "!";

			// The boss is available but a battle is already under way: the text keeps saying now,
			// but engaging is blocked.
			if (Singleton<BossBattleController>.instance.isDoingBattleSequence || Singleton<CrownBossController>.instance.isCrownBattle) 
			{
				enageButton.enabled = false;
				engageButtonSprite.color = Color.gray;
			}
		} 
		else 
		{
			// On cooldown, engaging is disabled and the countdown refreshes about three times a
			// second. InvokeRepeating finds UpdateTimerText by its name, so renaming that method
			// stops the timer.
			enageButton.enabled = false;
			engageButtonSprite.color = Color.gray;
			InvokeRepeating("UpdateTimerText", 0f, 0.33f);	
		}
	}

	/// <summary>
	/// Shows only hours, minutes and seconds of the span; any whole days are dropped.
	/// </summary>
	private void UpdateTimerText()
	{
		TimeSpan span = Singleton<CrownBossModel>.instance.GetCurrentTimeSpan();
		infoColumnTimerText.text = span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
	}

	/// <summary>
	/// Called by a calendar item when it is clicked. The previous box is deselected first, so only
	/// one box stays selected.
	/// </summary>
	public void SelectCalendarItem(CrownBossPanelCalendarItem newItem)
	{
		if (currentCalendarItem != null)
		{
			currentCalendarItem.SelectBox(false);
		}

		currentCalendarItem = newItem;
		currentCalendarItem.SelectBox(true);

		UpdateInfoColumn(currentCalendarItem.whichDay);
	}

	/// <summary>
	/// Sets the icon sprite and the localized label from the reward type, using the same mapping as
	/// the calendar items and the reward panel, then labels the day.
	/// </summary>
	private void UpdateInfoColumn(int whichDay)
	{
		CrownBossModel.DailyCrownBossRewardInfo rewardInfo = Singleton<CrownBossModel>.instance.GetDailyCrownBossReward(whichDay);

		if(rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.JoeBadge)
		{
			rewardIcon.SetSprite("weaponPartJoeBadge");
			rewardAmount.text = "x" + rewardInfo.rewardAmount + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("WeaponPartJoeBadge");
		}
		else if(rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.Diamond)
		{
			rewardIcon.SetSprite("diamondIcon");
			rewardAmount.text = "x" + rewardInfo.rewardAmount + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("DIAMONDS");
		}
		else if(rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.Gold)
		{
			rewardIcon.SetSprite("goldIcon");
			rewardAmount.text = "x" + rewardInfo.rewardAmount + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("GOLD");
		}
		else if(rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.MapPart)
		{
			rewardIcon.SetSprite("MapPartRandom");
			rewardAmount.text = "x" + rewardInfo.rewardAmount + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("MAP_PART");
		}
		else if(rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.WeaponPart)
		{
			rewardIcon.SetSprite("gotchaBallClosed");
			rewardAmount.text = "x" + rewardInfo.rewardAmount + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("WEAPON_PARTS");
		}

		infoColumnDayText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("DAY") + " " + whichDay + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("REWARD") + ":";
	}

	private void CloseButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		Destroy();
	}

	/// <summary>
	/// Starts the battle, closes the main menu, then closes this panel.
	/// </summary>
	private void EngageButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		Singleton<CrownBossController>.instance.EngageCrownBossBattle();
		Singleton<HUD>.instance.CloseMainMenu(false);
		Destroy();
	}

	/// <summary>
	/// After the toggle, the yes and no sprites are read back from the model so they match its
	/// state.
	/// </summary>
	private void NotifactionButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		Singleton<CrownBossModel>.instance.ToggleCrownBossNotifications();

		if (Singleton<CrownBossModel>.instance.crownBossNotificationsEnabled)
		{
			yesSprite.SetActive(true);
			noSprite.SetActive(false);
		} 
		else 
		{
			yesSprite.SetActive(false);
			noSprite.SetActive(true);
		}
	}
}
