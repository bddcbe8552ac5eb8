/*
 * Plays an impact sound when a boss body part hits this wall fast enough, then ignores further
 * hits for 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class WallScript : MonoBehaviour
{
	public WallID wallId = WallID.None;
	
	private bool hitCooldown = false;
	private float collisionSpeed = -1;
	
	private void OnCollisionEnter(Collision collision)
	{
		if( collision.gameObject.tag.Equals(GameConstants.TAG_BODY_PART) == true && hitCooldown == false )
		{
			// Get the collision speed
			if( collisionSpeed < 0 )
			{
				// The speed threshold is read once from the first hitting part's boss and reused;
				// -1 means not yet read.
				BodyPart bodyPart = collision.gameObject.GetComponent<BodyPart>( );
				collisionSpeed = bodyPart.bossScript.wallDamageVelocity;
			}
			
			if( collision.relativeVelocity.magnitude >= collisionSpeed )
			{
				AudioController.instance.PlaySound( SoundEnum.Impact8, this.gameObject, 0.6f );
			}
			
			// The cooldown starts after any body-part hit, even one too slow to make a sound.
			this.StartCoroutine( "CooldownHit" );
		}
	}

	private IEnumerator CooldownHit()
	{
		hitCooldown = true;
		yield return new WaitForSeconds( 0.2f );
		hitCooldown = false;
	}

}
