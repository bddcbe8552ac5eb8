/*
 * Shows the reward paid for a crown boss win on the streak day passed to Initialize, with that
 * day's icon and amount. Pressing OK ends the crown boss battle and closes the panel, and closing
 * after day 30 raises an extra alert.
 */
using UnityEngine;

public class CrownBossRewardPanel : PanelScript
{
	public tk2dTextMesh titleText;
	public tk2dTextMesh description;

	public tk2dUIItem okayButton;
	public tk2dTextMesh okayButtonText;

	public tk2dSprite rewardIcon;
	public tk2dTextMesh rewardAmount;

	/// <summary>
	/// Stays -1 until Initialize runs; Destroy compares it with 30.
	/// </summary>
	private int whichDay = -1;

	public void Initialize(int whichDay)
	{
		this.whichDay = whichDay;

		// The handler is removed again in Destroy.
		okayButton.OnClick += HandleOkayButton;

		titleText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("CROWN_BOSS") + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("REWARD");
		okayButtonText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("PANEL_OKAY");

		string d = Singleton<LocalizationModel>.instance.GetLocalizedString("CROWN_BOSS_REWARD_DESCRIPTION");
		description.text = d;

		// Reads the reward table for display only; the payment itself happens in
		// CrownBossModel.BeatCrownBoss.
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
	}

	public override void Destroy()
	{
		okayButton.OnClick -= HandleOkayButton;

		// Finishing day 30 of the streak adds an alert as this panel closes.
		if (whichDay == 30)
		{
			Singleton<PanelModel>.instance.CreateAlertPanel( "CROWN_BOSS_30_DAYS_ALERT", "CROWN_BOSS", AlertPanelSize.Normal);
		}

		base.Destroy();
	}

	/// <summary>
	/// For a paid win, the battle is cleaned up here; the two paths in CrownBossModel that pay
	/// nothing clean it up themselves.
	/// </summary>
	private void HandleOkayButton()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		Singleton<CrownBossController>.instance.CleanUpCrownBossBattle();
		Destroy();
	}
}
