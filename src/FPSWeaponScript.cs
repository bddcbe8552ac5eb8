/*
 * Moves an FPS shot along a scripted straight line instead of with physics. LaunchWeapon records
 * the start point, the target and the time window. Update interpolates the position and shrinks
 * the scale over travelTime, then calls DoAttack once on arrival. DoAttack damages boss body parts
 * inside attackRadius, or reports a wall hit.
 */
using UnityEngine;

public class FPSWeaponScript : WeaponScript
{
	protected Vector3 launchPosition;
	protected Vector3 targetPosition;
	protected float startTime;
	protected float endTime;
	public float travelTime = 0.1f;
	public float endScale = 0.5f;
    public float attackRadius = 0.1f;

	public override void InitWeapon (int weaponLevel)
	{
		base.InitWeapon (weaponLevel);
		launchPosition = Vector3.zero;
		targetPosition = Vector3.zero;
		startTime = 0.0f;
		endTime = 0.0f;
	}

	protected override void Update()
	{
		base.Update ();
		
		// A startTime of 0 means the shot is idle; it is cleared after the attack so DoAttack runs
		// once per launch.
		if (startTime > 0.0f) {
			
			// Example: with travelTime 0.1, 0.05 s after launch the progress is 0.5, so the shot
			// is halfway and its scale is 0.75 for an endScale of 0.5. Lerp clamps progress past
			// 1.
			float progress = (Time.time - startTime) / travelTime;
			Vector3 currentWeaponPosition = Vector3.Lerp (launchPosition, targetPosition, progress);
			currentWeaponPosition.z = weaponInFrontOfBoss ? -0.5f : 0.1f;
			transform.position = currentWeaponPosition;
			transform.localScale = Vector3.Lerp (Vector3.one, Vector3.one * endScale, progress);
			
			if (Time.time >= endTime) {
				DoAttack();
				startTime = 0.0f;
			}
		}
	}

	protected virtual void DoAttack()
	{
		bool affectedBoss = false;
		Vector3 attackWorldPosition = transform.position;
		attackWorldPosition.z = 0;
		Collider[] colliders = Physics.OverlapSphere(attackWorldPosition, attackRadius);
		for(int i = 0; i < colliders.Length; i++) {
			if (colliders[i].tag == GameConstants.TAG_BODY_PART) {
				
				BodyPart bodyPart = colliders[i].GetComponent<BodyPart>();
				// Every body part in range is attacked; affectedBoss only records whether any of
				// them accepted damage.
				bool bombAffectedBoss = AttackBoss(bodyPart, transform.position);
				if (!affectedBoss) {
					if (bombAffectedBoss) {
						affectedBoss = true;
					}
				}
			}
		}
		if(!affectedBoss) {
			CollideWall(null, transform.position);
		}
	}

	public virtual void LaunchWeapon(Vector3 launchPosition, Vector3 targetPosition)
	{
		this.launchPosition = launchPosition;
		this.targetPosition = targetPosition;
		startTime = Time.time;
		endTime = startTime + travelTime;
		transform.localScale = Vector3.one;
	}
}
