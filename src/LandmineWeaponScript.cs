/*
 * A landmine that arms on its first hard enough hit against a boss body part, beeps 0.2 s later
 * and explodes 0.75 s after the hit. Later body-part hits are ignored, and walls and other objects
 * only play collision sounds above their speed thresholds.
 */
using UnityEngine;

public class LandmineWeaponScript : GrenadeWeaponScript
{
	public AudioClip beepSound;

	private bool triggered;

	protected override void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == GameConstants.TAG_BODY_PART)
		{
			if (triggered)
			{
				return;
			}
			Vector3 relativeVelocity = collision.relativeVelocity;
			if (relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr)
			{
				AudioController.instance.PlayWeaponSound(collideBossSounds, base.transform.position, 1f);
				triggered = true;
				// Invoke looks these methods up by name, so renaming PlayBeepSound or DoExplosion
				// silently stops them.
				Invoke("PlayBeepSound", 0.2f);
				Invoke("DoExplosion", 0.75f);
			}
			return;
		}
		if (collision.gameObject.tag == GameConstants.TAG_WALL)
		{
			Vector3 wallVelocity = collision.relativeVelocity;
			if (wallVelocity.sqrMagnitude >= collisionWallVelocitySqr)
			{
				AudioController.instance.PlayWeaponSound(collideWallSounds, base.transform.position, 1f);
			}
			return;
		}
		Vector3 otherVelocity = collision.relativeVelocity;
		if (otherVelocity.sqrMagnitude >= collisionOtherVelocitySqr)
		{
			AudioController.instance.PlayWeaponSound(collideWallSounds, base.transform.position, 1f);
		}
	}

	private void PlayBeepSound()
	{
		AudioController.instance.PlayWeaponSound(beepSound, base.transform.position, 1f);
	}
}
