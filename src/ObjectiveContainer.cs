/*
 * UI row for one objective inside an ObjectivePanel. InitContainer fills the title, description,
 * progress, up to two reward slots, the skip/collect button and a category icon from an
 * ObjectiveInfo, and UpdateProgress later refreshes the count, description and collect state.
 * Start hooks the button to ButtonHandler, which passes the objective back through the panel's
 * ClickedOn, so InitContainer must set panel and objInfo before a press. AnimateRewards fades and
 * lifts the reward icons in a coroutine, which DestroyContainer stops before destroying the
 * object.
 */
using System;
using System.Collections;
using UnityEngine;

public class ObjectiveContainer : MonoBehaviour
{
	public ObjectiveInfo objInfo { get; private set; }

	public void Start()
	{
		// The button uses the HUD camera for its hit testing.
		this.skipCollectButton.viewCamera = Singleton<HUD>.instance.hudCamera;
		this.skipCollectButton.ButtonPressedEvent += this.ButtonHandler;
	}

	public void InitContainer(ObjectiveInfo iInfo, ObjectivePanel iPanel)
	{
		this.panel = iPanel;
		this.objInfo = iInfo;
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		instance.SetFont(this.title, false);
		this.title.text = instance.GetLocalizedString(iInfo.objectiveCategory.ToString());
		string txt;
		txt = instance.GetLocalizedString(iInfo.objectiveID.ToString());
		// Only the first "###" is replaced, here with the total, so "A ### B" with a total of 5
		// becomes "A 5 B". UpdateProgress fills the same slot with the remaining count instead.
		if (txt.Contains("###"))
		{
			int totalProgress2 = iInfo.totalProgress;
			txt = txt.Substring(0, txt.IndexOf("###")) + totalProgress2 + txt.Substring(txt.IndexOf("###") + 3);
		}
		// The first "[WEAPON]" (8 characters) becomes the localized "<weapon>_WEAPON" string; with
		// WeaponID.None an error is logged but the substitution still runs.
		if (txt.Contains("[WEAPON]"))
		{
			if (iInfo.weapon == WeaponID.None)
			{
				Debug.LogError("No Weapon ID for this Objective");
			}
			txt = txt.Substring(0, txt.IndexOf("[WEAPON]")) + instance.GetLocalizedString(iInfo.weapon.ToString() + "_WEAPON") + txt.Substring(txt.IndexOf("[WEAPON]") + 8);
		}
		instance.SetFont(this.description, false);
		this.description.text = txt;
		// For these languages the button is widened by 40, and the skip text and icon are each
		// moved 0.2 apart.
		if (instance.currentLanguage == Language.Japanese || instance.currentLanguage == Language.Danish || instance.currentLanguage == Language.Dutch || instance.currentLanguage == Language.Norwegian || instance.currentLanguage == Language.Russian || instance.currentLanguage == Language.Swedish)
		{
			Vector2 dimensions = this.skipCollectButton.gameObject.GetComponent<tk2dSlicedSprite>().dimensions;
			dimensions.x += 40f;
			this.skipCollectButton.gameObject.GetComponent<tk2dSlicedSprite>().dimensions = dimensions;
			Vector3 localPosition = this.skipText.gameObject.transform.localPosition;
			localPosition.x -= 0.2f;
			this.skipText.gameObject.transform.localPosition = localPosition;
			Vector3 localPosition2 = this.skipIcon.transform.localPosition;
			localPosition2.x += 0.2f;
			this.skipIcon.transform.localPosition = localPosition2;
		}
		instance.SetFont(this.skipText, false);
		this.skipText.text = instance.GetLocalizedString("SKIP");
		instance.SetFont(this.collectText, false);
		this.collectText.text = instance.GetLocalizedString("COLLECT");
		this.currentProgress.text = iInfo.currentProgress + " ";
		this.totalProgress.text = "/ " + iInfo.totalProgress;
		// flag stays true while reward slot 1 is free. Coin, diamond and heart fill slot 1 first,
		// then slot 2, and XP always writes slot 2. With coin, diamond and heart all set, coin
		// takes slot 1, and heart overwrites diamond in slot 2. Any set XP then overwrites slot 2
		// again. A slot that gets no reward keeps its prefab content.
		bool flag = true;
		if (iInfo.rewardCoin != 0)
		{
			Utils.ChangeSprite(this.rewardIcon1, "goldIcon");
			this.rewardAmout1.text = iInfo.rewardCoin + string.Empty;
			flag = false;
		}
		if (iInfo.rewardDiamond != 0)
		{
			if (flag)
			{
				Utils.ChangeSprite(this.rewardIcon1, "diamondIcon");
				this.rewardAmout1.text = iInfo.rewardDiamond + string.Empty;
				flag = false;
			}
			else
			{
				Utils.ChangeSprite(this.rewardIcon2, "diamondIcon");
				this.rewardAmout2.text = iInfo.rewardDiamond + string.Empty;
			}
		}
		if (iInfo.rewardHeart != 0)
		{
			if (flag)
			{
				Utils.ChangeSprite(this.rewardIcon1, "heartIcon");
				this.rewardAmout1.text = iInfo.rewardHeart + string.Empty;
				flag = false;
			}
			else
			{
				Utils.ChangeSprite(this.rewardIcon2, "heartIcon");
				this.rewardAmout2.text = iInfo.rewardHeart + string.Empty;
			}
		}
		if (iInfo.rewardXP != 0)
		{
			Utils.ChangeSprite(this.rewardIcon2, "xpIcon");
			this.rewardAmout2.text = iInfo.rewardXP + string.Empty;
		}
		// A collectable objective shows the collect label; otherwise the skip icon, text and
		// diamond cost are shown on a different background.
		if (iInfo.isCollectable())
		{
			this.collectText.gameObject.SetActive(true);
			this.skipIcon.SetActive(false);
			this.skipText.gameObject.SetActive(false);
			this.skipCollectBG.SetSprite("objectivePanelSkipButton");
		}
		else
		{
			this.collectText.gameObject.SetActive(false);
			this.skipIcon.SetActive(true);
			this.skipText.gameObject.SetActive(true);
			this.skipAmount.text = iInfo.skipDiamond + string.Empty;
			this.skipCollectBG.SetSprite("hudYesButton");
		}
		// Several categories share a sprite, and any category not listed keeps the prefab's icon.
		switch (this.objInfo.objectiveCategory)
		{
		case ObjectiveCategory.BossKill:
			Utils.ChangeSprite(this.categoryIcon, "BossKill");
			break;
		case ObjectiveCategory.WeaponKill:
			Utils.ChangeSprite(this.categoryIcon, "BossKill");
			break;
		case ObjectiveCategory.WeaponCategoryKill:
			Utils.ChangeSprite(this.categoryIcon, "BossKill");
			break;
		case ObjectiveCategory.CrownKill:
			Utils.ChangeSprite(this.categoryIcon, "CrownKill");
			break;
		case ObjectiveCategory.MultiplierYouJoin:
			Utils.ChangeSprite(this.categoryIcon, "Multiplayer");
			break;
		case ObjectiveCategory.MultiplierTheyJoin:
			Utils.ChangeSprite(this.categoryIcon, "Multiplayer");
			break;
		case ObjectiveCategory.BirdSpin:
			Utils.ChangeSprite(this.categoryIcon, "BirdSpin");
			break;
		case ObjectiveCategory.BirdSecondSpin:
			Utils.ChangeSprite(this.categoryIcon, "BirdSpin");
			break;
		case ObjectiveCategory.Money:
			Utils.ChangeSprite(this.categoryIcon, "Money");
			break;
		case ObjectiveCategory.BossWakeUp:
			Utils.ChangeSprite(this.categoryIcon, "BossWakeUp");
			break;
		case ObjectiveCategory.Stage:
			Utils.ChangeSprite(this.categoryIcon, "Stage_Map");
			break;
		case ObjectiveCategory.Weapon:
			Utils.ChangeSprite(this.categoryIcon, "weapon");
			break;
		case ObjectiveCategory.WeaponCustomization:
			Utils.ChangeSprite(this.categoryIcon, "weaponCustomization");
			break;
		case ObjectiveCategory.BossCustomization:
			Utils.ChangeSprite(this.categoryIcon, "bossCustomization");
			break;
		case ObjectiveCategory.WeaponUpgrade:
			Utils.ChangeSprite(this.categoryIcon, "weaponUpgrade");
			break;
		case ObjectiveCategory.Map:
			Utils.ChangeSprite(this.categoryIcon, "Stage_Map");
			break;
		case ObjectiveCategory.Level:
			Utils.ChangeSprite(this.categoryIcon, "LevelBoss");
			break;
		}
	}

	/// <summary>
	/// This only switches the button to the collect state and never back to skip.
	/// </summary>
	public void UpdateProgress()
	{
		this.currentProgress.text = this.objInfo.currentProgress + " ";
		if (this.objInfo.isCollectable())
		{
			this.collectText.gameObject.SetActive(true);
			this.skipIcon.SetActive(false);
			this.skipText.gameObject.SetActive(false);
			this.skipCollectBG.SetSprite("objectivePanelSkipButton");
		}
		string localizedString = Singleton<LocalizationModel>.instance.GetLocalizedString(this.objInfo.objectiveID.ToString());
		if (localizedString.Contains("###"))
		{
			// The remaining count fills the "###" slot: a total of 10 and a current count of 4
			// shows 6.
			int num = this.objInfo.totalProgress - this.objInfo.currentProgress;
			localizedString = localizedString.Substring(0, localizedString.IndexOf("###")) + num + localizedString.Substring(localizedString.IndexOf("###") + 3);
		}
		if (localizedString.Contains("[WEAPON]"))
		{
			if (this.objInfo.weapon == WeaponID.None)
			{
				Debug.LogError("No Weapon ID for this Objective");
			}
			localizedString = localizedString.Substring(0, localizedString.IndexOf("[WEAPON]")) + Singleton<LocalizationModel>.instance.GetLocalizedString(this.objInfo.weapon.ToString() + "_WEAPON") + localizedString.Substring(localizedString.IndexOf("[WEAPON]") + 8);
		}
		this.description.text = localizedString;
	}

	private void ButtonHandler(tk2dButton iButton)
	{
		this.panel.ClickedOn(this.objInfo);
	}

	public void AnimateRewards()
	{
		// Started by name so DestroyContainer can stop it with StopCoroutine and the same string.
		base.StartCoroutine("AnimateRewardsEnum");
	}

	public IEnumerator AnimateRewardsEnum()
	{
		// Fades take 0.5 s and the icons rise by 1 unit; the coroutine then waits 1 s and ends.
		Utils.FadeTo(this.rewardIcon1, 0f, 0.5f);
		Utils.FadeTo(this.rewardIcon2, 0f, 0.5f);
		Utils.FadeTo(this.rewardAmout1.gameObject, 0f, 0.5f);
		Utils.FadeTo(this.rewardAmout2.gameObject, 0f, 0.5f);
		Utils.MoveBy(this.rewardIcon1, new Vector3(0f, 1f, 0f), 0.5f);
		Utils.MoveBy(this.rewardIcon2, new Vector3(0f, 1f, 0f), 0.5f);
		yield return new WaitForSeconds(1f);
	}

	public void DestroyContainer()
	{
		base.StopCoroutine("AnimateRewardsEnum");
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public tk2dButton skipCollectButton;

	public tk2dSlicedSprite skipCollectBG;

	public tk2dSprite categoryIcon;

	public GameObject rewardIcon1;

	public tk2dTextMesh rewardAmout1;

	public GameObject rewardIcon2;

	public tk2dTextMesh rewardAmout2;

	public tk2dTextMesh title;

	public tk2dTextMesh description;

	public tk2dTextMesh currentProgress;

	public tk2dTextMesh totalProgress;

	public GameObject skipIcon;

	public tk2dTextMesh skipAmount;

	public tk2dTextMesh skipText;

	public tk2dTextMesh collectText;

	/// <summary>
	/// Set by InitContainer and receives the click through ButtonHandler.
	/// </summary>
	private ObjectivePanel panel;
}
