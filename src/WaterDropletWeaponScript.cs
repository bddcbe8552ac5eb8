/*
 * Droplet weapon that drops five coins at a body part it strikes at or above the boss velocity
 * threshold, then runs the inherited balloon collision handling.
 */
using UnityEngine;

public class WaterDropletWeaponScript : WaterBalloonWeaponScript {

	protected override void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
			if(collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr) {
				Singleton<StageController>.instance.DropCoins(5, collision.transform.position);
			}
		}

		base.OnCollisionEnter(collision);
	}
}
