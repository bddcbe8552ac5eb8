/*
 * Skeleton boss variant that shows no wound visuals and switches its head sprite between intact
 * and broken on waking and on death. KillBoss sets HP to zero and records the kill time. It may
 * show a random dead or mad comment, marks the boss dead, notifies the game and boss controllers,
 * and restarts the recovery coroutine. Custom customization loading first resets the boss when its
 * ID is Custom, then runs the base loading after a one-second delay.
 */
using UnityEngine;
using System.Collections;
using System;

public class BossSkeletonScript : BossScript
{
	public GameObject headImage;
	
	public override void KillBoss(bool playDeadEffects = false)
	{
		// Repeated kills do nothing, so the death delegates fire once per life.
		if(bossDead){ return; }
		
		if(headImage != null){ Utils.ChangeSprite(headImage, "Wound_Skeleton_HeadBroke_0"); }
		
		currentHP = 0;
		lastKillTime = Time.time;
		bool isKilledByGod = false;
		
		// A comment appears half the time, split evenly: 25% dead comment, 25% mad comment.
		if(playDeadEffects && UnityEngine.Random.value < 0.5f)
		{
			if(UnityEngine.Random.value < 0.5f)
			{
				ShowText(BossModel.instance.GetRandomBossText(BossTextID.DeadComment), 3f);
			}
			else
			{
				ShowText(BossModel.instance.GetRandomBossText(BossTextID.MadComment), 3f);	
			}
		}
		
		bossDead = true;
		
		if(GameModel.isWeaponBalanceMode)
		{
			PrintTestRecords();
			newTestRound = true;
		}
		
		if(GameController.instance.BossKilledDelegate != null)
		{
			GameController.instance.BossKilledDelegate(currentBossInfo.bossID);
		}
		
		// Stopping first keeps a single recovery coroutine running if one is already active.
		StopCoroutine("StartRecoveringSoon");
		StartCoroutine("StartRecoveringSoon");
		
		if(BossController.instance.bossDeathDelegate != null)
		{
			BossController.instance.bossDeathDelegate(
				ownerPlayerID,
				isKilledByGod, 
				lastAttackedBossWeaponID,
				lastAttackedBossBodyPart,
				false
			);
		}
	}
	
	public override void WakeUpBoss(bool iIsRevived)
	{
		base.WakeUpBoss(iIsRevived);
		
		if(headImage != null){ Utils.ChangeSprite(headImage, "Wound_Skeleton_Head_0"); }
	}
	
	public override void ApplyWound(float iDamageAmount, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, BossActionStateID iActionStateID = BossActionStateID.Ouch)
	{
		// do nothing
		return;
	}
	
	public override void LoadCustomBossCustomization(int iMap)
	{
		BossID bossID = currentBossInfo.bossID;
		
		if(bossID == BossID.Custom)
		{
			BossController.instance.ResetBoss(this);
		}
		// The helper is started by name; it waits one second and then runs the base loading.
		StartCoroutine("LoadCustomBossCustomizationHelper",iMap);
	}         
	
	private IEnumerator LoadCustomBossCustomizationHelper(int iMap)
	{
		yield return new WaitForSeconds(1.0f);
		base.LoadCustomBossCustomization(iMap);
	}
}
