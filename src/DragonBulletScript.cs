/*
 * Projectile that hits a body-part-tagged collider under a BossScript, deals its damage as a burn,
 * then destroys itself; other contacts leave it.
 */
using UnityEngine;

public class DragonBulletScript : MonoBehaviour
{
	public float damage = 1;

	void OnTriggerEnter(Collider iCollider )
	{
		if(iCollider.tag == GameConstants.TAG_BODY_PART)
		{
			BossScript boss = iCollider.GetComponentInParent<BossScript>();
			BodyPart bodyPart = iCollider.GetComponent<BodyPart>();
			if(boss != null && bodyPart != null)
			{
				boss.AttackBoss(damage, 1, WoundID.Burn, WeaponID.None, bodyPart, BossActionStateID.Ouch);
				Destroy(gameObject);
			}
		}		
	}

}
