/*
 * One day box in the crown boss calendar. It shows its day number and reward icon, dims the icon
 * and keeps the check mark for days already done, hides the check mark otherwise, and passes
 * clicks to its owning panel, which handles selection.
 */
using UnityEngine;

public class CrownBossPanelCalendarItem : MonoBehaviour
{
	public tk2dSprite rewardIcon;

	public GameObject selectedGO;
	public GameObject checkMarkGO;

	public tk2dTextMesh numberText;
	public tk2dUIItem button;

	public int whichDay { get; private set; }

	private CrownBossPanel ownerPanel;

	/// <summary>
	/// Called once by CrownBossPanel right after the box is created; the owner must be set before
	/// any click arrives.
	/// </summary>
	public void Initialize(CrownBossPanel ownerPanel, int whichDay)
	{
		this.whichDay = whichDay;
		this.ownerPanel = ownerPanel;

		button.OnClick += ButtonPressed;
		numberText.text = "" + whichDay;

		// Earlier days, and today once beaten, keep the check mark and a half-transparent icon;
		// every other day hides the check mark.
		if (this.whichDay < Singleton<CrownBossModel>.instance.currentCrownBossDay)
		{
			rewardIcon.color = new Color(1, 1, 1, 0.5f);
		}
		else if (this.whichDay == Singleton<CrownBossModel>.instance.currentCrownBossDay && !Singleton<CrownBossModel>.instance.IsCrownBossAvailable())
		{
			rewardIcon.color = new Color(1, 1, 1, 0.5f);
		}
		else
		{
			checkMarkGO.SetActive(false);
		}

		// The icon follows the reward type with the same sprite names the panel uses.
		CrownBossModel.DailyCrownBossRewardInfo rewardInfo = Singleton<CrownBossModel>.instance.GetDailyCrownBossReward(whichDay);

		if(rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.JoeBadge)
		{
			rewardIcon.SetSprite("weaponPartJoeBadge");
		}
		else if(rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.Diamond)
		{
			rewardIcon.SetSprite("diamondIcon");
		}
		else if(rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.Gold)
		{
			rewardIcon.SetSprite("goldIcon");
		}
		else if(rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.MapPart)
		{
			rewardIcon.SetSprite("MapPartRandom");
		}
		else if(rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.WeaponPart)
		{
			rewardIcon.SetSprite("gotchaBallClosed");
		}

		// Boxes start unselected; the panel selects the current day after creating all of them.
		SelectBox(false);
	}

	public void SelectBox(bool selected)
	{
		selectedGO.SetActive(selected);
	}

	private void ButtonPressed()
	{
		ownerPanel.SelectCalendarItem(this);
	}
}
