/*
 * Damages and lifts a boss that a feather tip touches, with a short cooldown between hits. While
 * the cooldown flag is clear, a body part in the trigger makes the boss play WaveAndLaugh. It then
 * takes damage and coins at the owning weapon's level and gets an upward push on its head.
 * CooldownFeather blocks further hits for 0.4 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------------------
public class FeatherTipScript : MonoBehaviour
{
	private bool isCoolingDown;
	public WeaponScript weaponScript;
	
	//--------------------------------------------------------------------------
	private void OnTriggerStay(Collider collider)
	{
		if(collider.tag == GameConstants.TAG_BODY_PART && isCoolingDown == false)
		{
			BodyPart bodyPart = collider.GetComponent<BodyPart>();
			if(bodyPart.bossScript.bossActionMachine != null)
			{
				bodyPart.bossScript.bossActionMachine.PlayState(BossActionStateID.WaveAndLaugh);
			}
			// Damage and coins are read from the weaponScript arrays at its current weaponLevel,
			// so those arrays need an entry for every level.
			bodyPart.bossScript.AttackBoss(weaponScript.damage[weaponScript.weaponLevel], 
			                               weaponScript.coinsPerHit[weaponScript.weaponLevel], WoundID.None, WeaponID.Feather, bodyPart, BossActionStateID.WaveAndLaugh);
			bodyPart.bossScript.head.GetComponent<Rigidbody>().AddForce(Vector3.up * 13000);
			// Sets isCoolingDown at once, so contact during the next 0.4 seconds is ignored.
			StartCoroutine("CooldownFeather");
		}
	}
	
	//--------------------------------------------------------------------------
	private IEnumerator CooldownFeather()
	{
		isCoolingDown = true;
		yield return new WaitForSeconds(0.4f);
		isCoolingDown = false;
	}
}
