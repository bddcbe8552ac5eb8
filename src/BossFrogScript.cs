/*
 * A boss variant that swaps its head sprite between dead and live images, ignores wounds, and
 * loads custom customization one second late.
 */
using UnityEngine;
using System.Collections;

public class BossFrogScript : BossScript {

	public GameObject headImage;

	public override void KillBoss(bool playDeadEffects = false) {
		headImage.GetComponent<tk2dSprite>().SetSprite("FrogMagic_DeadHead");
		// This passes false whatever the caller asked, so dead effects are never requested for
		// this boss.
		base.KillBoss(false);
	}

	public override void WakeUpBoss(bool iIsRevived) {
		headImage.GetComponent<tk2dSprite>().SetSprite("FrogMagic_Head");
		Debug.Log("Revive Test");
		base.WakeUpBoss(iIsRevived);
	}

	public override void ApplyWound(float iDamageAmount, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, BossActionStateID iActionStateID = BossActionStateID.Ouch)
	{
		
	}

	public override void LoadCustomBossCustomization(int iMap) {
		BossID bossID = currentBossInfo.bossID;
		if (bossID == BossID.Custom) {
			Singleton<BossController>.instance.ResetBoss(this);
		}
		StartCoroutine("LoadCustomBossCustomizationHelper", iMap);
	}

	private IEnumerator LoadCustomBossCustomizationHelper(int iMap) {
		// The base load runs one second after the call, which is after any ResetBoss done above
		// for a Custom boss.
		yield return new WaitForSeconds(1f);
		base.LoadCustomBossCustomization(iMap);
	}
}
