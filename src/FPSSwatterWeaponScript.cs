/*
 * Resolves the swatter's hit at its arrival point: it damages at most one boss body part, squishes
 * every fly inside the sphere, and reports a wall hit when no boss took damage.
 */
using UnityEngine;

public class FPSSwatterWeaponScript : FPSWeaponScript {

	protected override void DoAttack () {

		bool affectedBoss = false;
		Vector3 attackWorldPosition = transform.position;
		attackWorldPosition.z = 0;
		Collider[] colliders = Physics.OverlapSphere(attackWorldPosition, attackRadius);
		for(int i = 0; i < colliders.Length; i++) {
			FPSSwatterFlyScript flyScript = colliders[i].GetComponent<FPSSwatterFlyScript>();
			// Once one body part accepts damage, later body-part colliders fall through to the fly
			// check instead of being attacked.
			if (colliders[i].tag == GameConstants.TAG_BODY_PART && !affectedBoss) {
				BodyPart bodyPart = colliders[i].GetComponent<BodyPart>();
				affectedBoss = AttackBoss(bodyPart, transform.position);
			} else if (flyScript != null) {
				flyScript.Squish();
			}
		}
		if(!affectedBoss) {
			CollideWall(null, transform.position);
		}
	}
}
