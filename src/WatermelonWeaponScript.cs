/*
 * Whole watermelon weapon that builds up damage from hard impacts and only splits once that damage
 * reaches three. Its own OnCollisionEnter replaces the base one: it sorts each collision into
 * boss, wall or other by tag and checks it against that type's squared-velocity threshold. Each
 * qualifying impact adds damage before the matching attack or collide call. DoExplosion then reads
 * the total: lower counts only show cracked sprites, while three or more clone and register the
 * left and right halves at the current weapon level and run the base explosion.
 */
using UnityEngine;

public class WatermelonWeaponScript : WeaponScript {
	public GameObject watermelonLeft, watermelonRight;
	public GameObject watermelonHatPrefab;
	
	private float skipStateBound = 1.5f;
	/// <summary>
	/// Damage points summed across impacts; DoExplosion reads the total to choose the cracked stage
	/// or the split.
	/// </summary>
	private int timesDamaged = 0;
	
	protected override void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
			if(collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr) {
				CalculateDamageCondition(collision.relativeVelocity.sqrMagnitude, collisionBossVelocitySqr);
				
				BodyPart bodyPart = collision.collider.GetComponent<BodyPart>();
				AttackBoss(bodyPart, collision.contacts[0].point);
			}
		} else if(collision.gameObject.tag == GameConstants.TAG_WALL) { 
			if(collision.relativeVelocity.sqrMagnitude >= collisionWallVelocitySqr) {
				CalculateDamageCondition(collision.relativeVelocity.sqrMagnitude, collisionWallVelocitySqr);

				CollideWall(collision.collider, collision.contacts[0].point);
			}
		} else {
			if(collision.relativeVelocity.sqrMagnitude >= collisionOtherVelocitySqr) {
				CalculateDamageCondition(collision.relativeVelocity.sqrMagnitude, collisionOtherVelocitySqr);
				
				CollideOther(collision.collider, collision.contacts[0].point);
			}
		}
	}
	
	/// <summary>
	/// Adds the impact's squared speed divided by the required squared speed, rounded. Callers only
	/// pass impacts at or over the threshold, so each call adds at least 1. Example: an impact at
	/// 2.8 times the threshold adds 3, which is enough on its own to split the melon.
	/// </summary>
	void CalculateDamageCondition(float objVel, float velReq) {
		timesDamaged += Mathf.RoundToInt(objVel / velReq);
	}
	
	public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode) {
		// With no damage yet, the sprite is left alone and null is returned, the same as for the
		// cracked stages.
		if(timesDamaged == 1) {
			GetComponent<tk2dSprite>().SetSprite("WatermelonCracked1");
		} else if(timesDamaged == 2) {
			GetComponent<tk2dSprite>().SetSprite("WatermelonCracked2");
		} else if (timesDamaged >= 3) {
			// Activates the half templates first so the clones made from them start active.
			watermelonLeft.SetActive(true);
			watermelonRight.SetActive(true);
			
			GameObject newLeft = (GameObject) Instantiate(watermelonLeft, watermelonLeft.transform.position, watermelonLeft.transform.rotation);
			newLeft.GetComponent<WeaponScript>().InitWeapon(weaponLevel);
			Singleton<WeaponController>.instance.RegisterWeapon(newLeft);
			
			GameObject newRight = (GameObject) Instantiate(watermelonRight, watermelonRight.transform.position, watermelonRight.transform.rotation);
			newRight.GetComponent<WeaponScript>().InitWeapon(weaponLevel);
			Singleton<WeaponController>.instance.RegisterWeapon(newRight);
			
			return base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, iForceMode);
		}
		
		return null;
	}
}
