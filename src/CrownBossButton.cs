/*
 * Drives the crown boss entry button. Labels, the current day's reward icon and a once-per-second
 * countdown come from CrownBossModel, and a tap opens the crown boss panel through PanelModel.
 */
using UnityEngine;

public class CrownBossButton : MonoBehaviour
{
	public tk2dTextMesh dayCountText;

	public tk2dTextMesh nextRewardLabel;

	public tk2dTextMesh timeLeft;

	public tk2dTextMesh buttonTitle;

	public tk2dTextMesh buttonDescription;

	public tk2dSprite rewardIcon;

	public UIButton crownBossButton;

	private void Awake()
	{
		crownBossButton.AddInputDelegate(CrownBossButtonPressed);
		// Starts at once and repeats every second, so the countdown is filled on the first frame
		// and keeps ticking while the object lives.
		InvokeRepeating("UpdateTimer", 0f, 1f);
	}

	private void Start()
	{
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		dayCountText.text = instance.GetLocalizedString("DAY") + " " + Singleton<CrownBossModel>.instance.currentCrownBossDay;
		nextRewardLabel.text = instance.GetLocalizedString("NEXT_REWARD") + ":";
		buttonTitle.text = instance.GetLocalizedString("CROWN_BOSS");
		buttonDescription.text = instance.GetLocalizedString("DAILY_REWARDS") + "!";
		// The icon shows the reward for currentCrownBossDay, the same day printed in the day
		// label.
		CrownBossModel.DailyCrownBossRewardInfo dailyCrownBossReward = Singleton<CrownBossModel>.instance.GetDailyCrownBossReward(Singleton<CrownBossModel>.instance.currentCrownBossDay);
		if (dailyCrownBossReward.crownBossRewardType == CrownBossModel.CrownBossRewardType.JoeBadge)
		{
			rewardIcon.SetSprite("weaponPartJoeBadge");
		}
		else if (dailyCrownBossReward.crownBossRewardType == CrownBossModel.CrownBossRewardType.Diamond)
		{
			rewardIcon.SetSprite("diamondIcon");
		}
		else if (dailyCrownBossReward.crownBossRewardType == CrownBossModel.CrownBossRewardType.Gold)
		{
			rewardIcon.SetSprite("goldIcon");
		}
		else if (dailyCrownBossReward.crownBossRewardType == CrownBossModel.CrownBossRewardType.MapPart)
		{
			rewardIcon.SetSprite("MapPartRandom");
		}
		else if (dailyCrownBossReward.crownBossRewardType == CrownBossModel.CrownBossRewardType.WeaponPart)
		{
			// A weapon part shows the closed gotcha ball; any other reward type (JoeBadge) leaves
			// the icon unchanged.
			rewardIcon.SetSprite("gotchaBallClosed");
		}
	}

	private void UpdateTimer()
	{
		if (Singleton<CrownBossModel>.instance.IsCrownBossAvailable())
		{
			timeLeft.text = Singleton<LocalizationModel>.instance.GetLocalizedString("NOW") + "!";
		}
		else
		{
			System.TimeSpan currentTimeSpan = Singleton<CrownBossModel>.instance.GetCurrentTimeSpan();
			// Shows only the Hours, Minutes and Seconds components, zero-padded; e.g. 1 h 5 min 9
			// s becomes 01:05:09.
			timeLeft.text = currentTimeSpan.Hours.ToString("00") + ":" + currentTimeSpan.Minutes.ToString("00") + ":" + currentTimeSpan.Seconds.ToString("00");
		}
	}

	private void CrownBossButtonPressed(ref POINTER_INFO ptr)
	{
		// Other pointer events, such as press or drag, are ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Singleton<PanelModel>.instance.CreateCrownBossPanel();
		}
	}
}
