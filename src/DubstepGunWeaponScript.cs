/*
 * Bullet for the dubstep gun. On hitting a wall it has a 40% chance of being sent straight toward
 * the local boss's head at speed 20, one physics step later.
 */
using UnityEngine;
using System.Collections;

public class DubstepGunWeaponScript : GunWeaponScript
{
	protected override void OnCollisionEnter( Collision iCollision )
	{
		base.OnCollisionEnter( iCollision );
		if ( iCollision.gameObject.tag == GameConstants.TAG_BODY_PART )
		{
			BossScript boss = Singleton<BossController>.instance.GetLocalBoss();
			if ( boss != null )
			{

			}
		}
		else if ( iCollision.gameObject.tag == GameConstants.TAG_WALL && Random.value > 0.6f )
		{
			BossScript boss = Singleton<BossController>.instance.GetLocalBoss();
			Vector3 newAimVector = ( boss.head.transform.position - transform.position ).normalized;
			newAimVector.z = 0f;
			StartCoroutine( "ChangeVelocity", newAimVector );
		}
	}

	IEnumerator ChangeVelocity( Vector3 aimVector )
	{
		// Velocity is replaced rather than added after the next physics step, giving speed 20
		// toward the head as measured at impact.
		yield return new WaitForFixedUpdate();
		Rigidbody body = GetComponent<Rigidbody>();
		body.velocity = aimVector * 20f;
	}
}
