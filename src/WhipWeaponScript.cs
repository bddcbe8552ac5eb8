using UnityEngine;

/// <summary>
/// Whip weapon script.
/// </summary>
public class WhipWeaponScript : HeldLWFWeaponScript {

	/// <summary>
	/// Starts the attack animation.
	/// </summary>
	protected override void StartAttack() {
		lwfSprite.PlayAnimation(WhipAnimation.Attack, LWFAnimationClipType.PlayOnce);
	}

	/// <summary>
	/// Attacks the specified boss.
	/// </summary>
	/// <param name="bodyPart">The boss's body part.</param>
	/// <param name="position">The position of the hit.</param>
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
		bool result = base.AttackBoss(bodyPart, position);

		if (result) {
			// Apply back force to the body part that was hit (ignoring the weapon's weight)
			Rigidbody cRigidbody = bodyPart.GetComponent<Rigidbody>();
			if (cRigidbody != null) {
				// The push is a velocity change, so it ignores mass. It scales with distance from
				// the weapon, for example a distance of 2 adds a velocity of 30.
				cRigidbody.AddForce((cRigidbody.position - transform.position) * 15f, ForceMode.VelocityChange);
			}
		}

		return result;

	}

} // WhipWeaponScript
