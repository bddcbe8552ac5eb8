/*
 * The base for draggable melee weapons. It records the spawn position and destroys the weapon once
 * it strays more than about 31.6 units (squared distance 1000), checked every second. While the
 * weapon is dragged, AutoRotation tilts the body along its velocity and eases it back upright,
 * AimAtBoss turns it toward the boss head, and autoFlipX mirrors it to face the boss. Boss damage
 * and coins are scaled to a tenth unless the weapon is being dragged.
 */
using UnityEngine;

public class MeleeWeaponScript : WeaponScript {
	
	public AimMode weaponAimMode;
	public float rotationSpeed = 0.5f;
	public float correctionSpeed = 5f;
	public float rotationThreshold = 1f;
	public bool autoFlipX = false;

	private BossScript currentBoss = null;
	protected Rigidbody draggedRigidbody;
	protected Vector3 creationPosition;
	protected RigidbodyConstraints origConstraints;
	private readonly Vector3 FLIP_X = new Vector3(-1, 1, 1);

	private const float REDUCED_BONUS_FACTOR = 0.1f;

public override void InitWeapon(int weaponLevel = 0) {

	base.InitWeapon(weaponLevel);

	// rigidbody
	if(dragger != null && dragger.draggedObject != null) {
		draggedRigidbody = dragger.draggedObject.GetComponent<Rigidbody>();
	}
	
	creationPosition = transform.position;

	// Cancelling first stops a second initialisation from stacking another repeating check.
	CancelInvoke("CheckWeaponPosition");
	InvokeRepeating("CheckWeaponPosition", 0f, 1f);
}

protected virtual void CheckWeaponPosition() {
	if((transform.position - creationPosition).sqrMagnitude > 1000f) {
		DestroyWeapon();
	}
}

protected override void OnDragBegan() {

	base.OnDragBegan();

	// Outside Direct mode the saved constraints are replaced by a z-rotation freeze alone, and
	// OnDragEnded restores them.
	if(weaponAimMode != AimMode.Direct && draggedRigidbody != null) {
		origConstraints = draggedRigidbody.constraints;
		draggedRigidbody.constraints = RigidbodyConstraints.FreezeRotationZ;
	}

}

protected override void OnDragMove() {

	base.OnDragMove();

	if(draggedRigidbody != null) {

		if(weaponAimMode == AimMode.AutoRotation) {

			Vector3 vel = draggedRigidbody.velocity;

			// The squared speed is compared directly, so a threshold of 1 means a speed of 1.
			if(vel.sqrMagnitude > rotationThreshold) {

				Quaternion newRot = Quaternion.LookRotation(vel, Vector3.back);
				newRot.x = 0;
				newRot.y = 0;
				// The step grows with speed, and the correction Lerp below pulls toward upright
				// every frame, so the weapon tilts while moving fast and settles when it slows.
				draggedRigidbody.rotation = Quaternion.Lerp(draggedRigidbody.rotation, newRot, Time.deltaTime * vel.magnitude * rotationSpeed);			
			}
			// Smoothly correct rotation.
			draggedRigidbody.rotation = Quaternion.Lerp(draggedRigidbody.rotation, Quaternion.identity, Time.deltaTime * correctionSpeed);
							
		} else if(weaponAimMode == AimMode.AimAtBoss) {

			// Check if the boss is currently dead
			if(currentBoss == null) {
				currentBoss = Singleton<BossController>.instance.GetLocalBoss();
			}

			if(currentBoss != null) {
				Vector3 vectorToTarget = currentBoss.head.transform.position - transform.position;

				if(vectorToTarget.sqrMagnitude > rotationThreshold) {

					// Subtracting 90 points the local up axis at the target; a target straight to
					// the right gives -90.
					float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg - 90;
					draggedRigidbody.rotation = Quaternion.Slerp(draggedRigidbody.transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), 10 * Time.deltaTime);
				}
			}
		}
		if(autoFlipX) {
			// Check if the boss is currently dead
			if(currentBoss == null) {
				currentBoss = Singleton<BossController>.instance.GetLocalBoss();
			}
			if(currentBoss != null) {
				// Update flip X
				transform.localScale = (transform.position.x < currentBoss.head.transform.position.x) ? FLIP_X : Vector3.one;
			}
		}
	}
}

public void Reset () {
	// Only sets the flag; the base class acts on it.
	resetDestroyTimerOnTap = true;
}

protected override void OnDragEnded() {

	base.OnDragEnded();

	if(weaponAimMode != AimMode.Direct && draggedRigidbody != null) {
		draggedRigidbody.constraints = origConstraints;
	}

}

// Damage and rewards are reduced while dragging
	protected override void SendBossDamage(BodyPart bodyPart, float coinMultiplier, float damageMultiplier, BossActionStateID actionState) {
		// The factor is 1 while dragged and 0.1 otherwise, so a coin multiplier of 2 becomes 0.2
		// when the weapon is not being dragged.
		float factor = (isBeingDragged) ? 1f : REDUCED_BONUS_FACTOR;
		base.SendBossDamage(
			bodyPart,
			coinMultiplier * factor,
			damageMultiplier * factor,
			actionState
		);
	}
}
