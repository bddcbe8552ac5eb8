/*
 * Pops an inflated blowfish when a bullet or projectile touches its trigger, and destroys it when
 * it reaches the top wall. Nothing happens while it is deflated.
 */
using UnityEngine;

public class InflatedBlowfishCollisionDestroyer : MonoBehaviour {

	public BlowfishWeaponScript blowScript;



	private void OnTriggerEnter(Collider collision){
		if(blowScript.getIsInflated()){
			// Wall contact and a bullet hit are checked separately, so both actions can run on the
			// same trigger event.
			if(collision.gameObject.tag == GameConstants.TAG_WALL && collision.gameObject.name == "Top" && blowScript.getIsInflated()){
				Destroy(blowScript.gameObject);
			}
			GunWeaponScript bullet = collision.gameObject.GetComponent<GunWeaponScript>();
			ProjectileWeaponScript projectile = collision.gameObject.GetComponent<ProjectileWeaponScript>();
			if(bullet != null || projectile != null){
				// Objective progress is added before Pop, once per bullet or projectile trigger.
				Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objBlowfishBurst, 1);
				blowScript.Pop();
			}
		}
	}

}
