/*
 * Runs the hit sequence started by a Buddha landing on a boss. Init stores the boss and weapon and
 * starts a coroutine that hits the boss ten times, 0.2 seconds apart. Each hit uses the weapon's
 * damage and coins for its current level, spins and lifts the boss unless it is crushed, plays a
 * sound and spawns an effect. After about two seconds this helper destroys its own object.
 */
using UnityEngine;
using System.Collections;

public class BuddhaAttackScript : MonoBehaviour {
	
	WeaponScript weapon;
	
	public GameObject attackPS;
	public AudioClip attackSound;

	BossScript bossScript;
	
	public void Init(BossScript boss, WeaponScript weapon){
		bossScript = boss;
		this.weapon = weapon;
		StartCoroutine("AttackBossTimed" , bossScript);
	}
	
	IEnumerator AttackBossTimed(BossScript boss){
			int attackCount = 10;
			// Both rigidbodies are looked up once, before the loop, and reused for every hit.
			Rigidbody bossRigidbody = boss.head.GetComponent<Rigidbody>();
			Rigidbody bodyRigidbody = boss.body.GetComponent<Rigidbody>();
			while ( attackCount > 0 && boss != null) {
				boss.AttackBoss(weapon.damage[weapon.weaponLevel], weapon.coinsPerHit[weapon.weaponLevel], WoundID.Bruise, WeaponID.GiantBuddha, boss.head, BossActionStateID.Ouch);
				if(!boss.IsCrushed()){
					bossRigidbody.AddTorque(Vector3.forward *5000, ForceMode.Acceleration);
					bodyRigidbody.AddTorque(Vector3.forward *17000, ForceMode.Acceleration);
					bodyRigidbody.AddForce(Vector3.up *15, ForceMode.VelocityChange);
				}
				AudioController.instance.PlaySound(attackSound, 0.4f);
				if(attackPS !=null){
					Vector3 newPSpos = boss.head.transform.position;
					newPSpos.z = -10;

					Instantiate(attackPS, newPSpos, Quaternion.identity);
				}
				yield return new WaitForSeconds(0.2f);
				attackCount --;
			}
				
			Destroy(this.gameObject);
	}
}
