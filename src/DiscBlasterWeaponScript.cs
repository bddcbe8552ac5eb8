/*
 * Disc that keeps a speed of at least 25, faces its travel direction and explodes on each hit. The
 * first body part hit counts as a bounce and hurts the boss. A second one hurts, explodes and
 * destroys the disc, as does an eleventh counted bounce.
 */
using UnityEngine;

public class DiscBlasterWeaponScript : WeaponScript
{
	private int bounces = 0;
	private int maxBounces = 10;
    private bool firstBossHit = true;

    private new Rigidbody rigidbody;
    private Vector3 velocity;
    private float minVelocity = 25;		// if pinball is frozen
    protected virtual void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        velocity = Vector3.zero;
    }

    /// <summary>
    /// Recycling restores the bounce count and the first-hit rule for reuse.
    /// </summary>
    protected override void OnRecycle(){
        firstBossHit = true;
        bounces = 0;
    }

    protected void FixedUpdate()
    {
        // Slower velocities are rescaled to length 25; a zero velocity normalises to zero and
        // stays stopped.
        if (rigidbody.velocity.magnitude < minVelocity)
        {
            Vector3 vel = rigidbody.velocity;
            vel.Normalize();
            vel *= minVelocity;
            rigidbody.velocity = vel;
        }

        velocity = rigidbody.velocity;
        velocity.z = 0;
        float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
        angle += 90; // for some reason always off by 90 so I added this.
        Quaternion rot = Quaternion.AngleAxis(angle, Vector3.forward);
        rigidbody.rotation = rot;
    }

	protected override void OnCollisionEnter(Collision collision)
	{
		Debug.Log("Tag: " + collision.gameObject.tag + ", first boss hit: " + firstBossHit);
		if(collision.gameObject.tag == GameConstants.TAG_BODY_PART && !firstBossHit)
		{
			AttackBoss(collision.gameObject.GetComponent<BodyPart>(), transform.position);
			DoExplosion();
			DestroyWeapon();
		}
		else
		{
			//Treat boss and other walls the same
			DoExplosion();
			bounces++;
            if (collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
                firstBossHit = false;

				AttackBoss(collision.gameObject.GetComponent<BodyPart>(), transform.position);
				DoExplosion();
            }

			if (bounces > maxBounces) {
				DoExplosion();
				DestroyWeapon();
			}
		}
	}
}
