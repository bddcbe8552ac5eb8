/*
 * Tracks shield HP; at zero it idles the boss, explodes the shield and destroys itself.
 */
using UnityEngine;

public class SheildSphereCollisionProxy : MonoBehaviour
{
	public SheildSphereScript shieldScript;
	public float shieldHP = 50;

	public void DamageShield(float damageAmount, Vector3 attackPosition){
		shieldHP -= damageAmount;
		// With 50 HP, three hits of 20 reach -10 and trigger this.
		if(shieldHP <= 0){
			Singleton<BossController>.instance.GetLocalBoss().bossActionMachine.PlayState(BossActionStateID.Idle, null);
			shieldScript.TriggerExplosion();
			Destroy(gameObject);
		}
		shieldScript.ShowShieldAttack(attackPosition);
	}
}
