/*
 * Snowman boss variant that shows no wounds and spawns a blood particle effect at the hit body
 * part on each attack before the base damage logic runs. Its head sprite switches between alive
 * and dead forms on wake and on kill. Customization loading resets the boss when its ID is Custom,
 * then runs the base loading after a one-second delay.
 */
using UnityEngine;
using System.Collections;

public class BossSnowmanScript : BossScript
{
	public GameObject headImage;
	public GameObject snowmanBloodPS;
	
	public override void KillBoss(bool playDeadEffects = false)
	{
		// The base kill runs first; the dead head sprite is then set whatever the base did.
		base.KillBoss(playDeadEffects);
		
		if(headImage != null){ Utils.ChangeSprite(headImage, "SnowmanBossHeadDead"); }
	}
	
	public override void WakeUpBoss(bool iIsRevived)
	{
		base.WakeUpBoss(iIsRevived);
		
		if(headImage != null){ Utils.ChangeSprite(headImage, "SnowmanBossHead"); }
	}
	
	public override void ApplyWound(float iDamageAmount, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, BossActionStateID iActionStateID = BossActionStateID.Ouch)
	{
		return;
	}
	
	/// <summary>
	/// The shorter overload passes zero ground coins to the longer one, so the particle effect
	/// spawns in one place only.
	/// </summary>
	public override void AttackBoss(float iDamageAmount, float iCoinPerHit, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, BossActionStateID iActionStateID = BossActionStateID.Ouch)
	{
		AttackBoss(iDamageAmount, iCoinPerHit, iWoundID, iWeaponID, iBodyPart, 0, iActionStateID);
	}
	
	public override void AttackBoss(float iDamageAmount, float iCoinPerHit, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, float iDropCoinsOnGround, BossActionStateID iActionStateID = BossActionStateID.Ouch)
	{
		// Spawned at the body part's world position with no rotation.
		Instantiate(snowmanBloodPS, iBodyPart.transform.position, Quaternion.identity);
		
		base.AttackBoss(iDamageAmount, iCoinPerHit, iWoundID, iWeaponID, iBodyPart, iDropCoinsOnGround, iActionStateID);
	}
	
	public override void LoadCustomBossCustomization(int iMap)
	{
		BossID bossID = currentBossInfo.bossID;
		
		if(bossID == BossID.Custom)
		{
			BossController.instance.ResetBoss(this);
		}
		StartCoroutine("LoadCustomBossCustomizationHelper",iMap);
	}         
	
	private IEnumerator LoadCustomBossCustomizationHelper(int iMap)
	{
		yield return new WaitForSeconds(1.0f);
		base.LoadCustomBossCustomization(iMap);
	}
}
