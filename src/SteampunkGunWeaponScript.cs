/*
 * Bullet whose visible part is a sub-sprite moved by a sine mover. Its boss hit applies a
 * per-boss-owner cooldown, fixed damage, a chance to sever the limb, an explosion at the
 * sub-sprite, remains and a sound.
 */
using UnityEngine;
using System;

public class SteampunkGunWeaponScript : GunWeaponScript {
	public GameObject subSprite;
	public AutoSineMove asm;
	
	public override void InitWeapon(int weaponLevel) {
		base.InitWeapon(weaponLevel);
		
		subSprite.transform.localPosition = Vector3.zero;
		
		// The sine mover is reset and the trail is parented to the sub-sprite, so the trail
		// follows the wobble.
		asm.Reset();
		
		bulletTrailPS.transform.position = subSprite.transform.position;
		bulletTrailPS.transform.parent = subSprite.transform;
	}
	
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
		string ownerid = bodyPart.bossScript.ownerPlayerID;

		// The cooldown is tracked per boss owner ID. Returns false when the last hit on that owner
		// was less than collisionBossCooldown ago.
		if (lastAttackBossTimes.ContainsKey(ownerid) && lastAttackBossTimes[ownerid] + collisionBossCooldown > Time.time) {
			return false;
		}
		lastAttackBossTimes[ownerid] = Time.time;

		SendBossDamage(bodyPart, 1.0f, 1.0f, actionStateID);
		
		if (UnityEngine.Random.value < severLimbChance) {
			bodyPart.SeverBodyPart();
		}
		
		// Picks a random explosion prefab, or null when none are set.
		GameObject explosionPS = (explosionPSOnBossPrefab == null || explosionPSOnBossPrefab.Length <= 0 ? null : explosionPSOnBossPrefab[UnityEngine.Random.Range(0, explosionPSOnBossPrefab.Length)]);
		
		// The explosion is centred on the visible sub-sprite, not the collision point.
		DoExplosion(
			explosionPS,
			explosionForce, explosionTorque, 
			explosionRadius, explosionUpwardMult, 
			subSprite.transform.position,
			explosionDamagesBoss,
			explosionForceMode);
		
		if (remainPrefabs != null && remainPrefabs.Length > 0) {
			CreateRemains(bodyPart, position, remainPrefabs[UnityEngine.Random.Range(0, remainPrefabs.Length)]);
		}
		
		AudioController.instance.PlayWeaponSound(collideBossSounds, this.transform.position, 1.0f);
		
		return true;
	}
}
