/*
 * Moves a launched projectile from its launch point to its target along a sine-shaped arc, growing
 * its scale and spinning it each frame. When the flight time ends it plays a wall-collision effect
 * where it lands instead of damaging body parts.
 */
using UnityEngine;

public class FPSGrenadeScript : FPSWeaponScript {
	protected float randomRotation;
	protected float randomArc;

	public FPSGrenadeScript()
	{
	}

	public override void LaunchWeapon (Vector3 launchPosition, Vector3 targetPosition) {
		base.LaunchWeapon (launchPosition, targetPosition);
		// The peak height of the arc is between 2 and 4 units. The spin is 180 to 360 degrees per
		// second, and a coin flip picks its direction.
		randomArc = UnityEngine.Random.Range (2f, 4f);
		randomRotation = 360f * UnityEngine.Random.Range (0.5f, 1f);
		randomRotation = (UnityEngine.Random.value < 0.5f) ? randomRotation * -1f : randomRotation;
	}

	protected override void Update () {
		if (startTime > 0) {
			// mult runs from 0 at startTime to 1 at endTime. At mult 0.5, Sin(PI * 0.5) = 1, so
			// the arc reaches its full randomArc height halfway through the flight.
			float mult = (Time.time - startTime) / (endTime - startTime);
			Vector3 pos = Vector3.Lerp (launchPosition, targetPosition, mult);
			pos.y += Mathf.Sin (Mathf.PI * mult) * randomArc;
			pos.z = (weaponInFrontOfBoss) ? -0.5f : 0.1f;
			transform.position = pos;

			transform.localScale = Vector3.Lerp (Vector3.one, Vector3.one * endScale, Mathf.Sin (mult * Mathf.PI * 0.5f));
			transform.Rotate (Vector3.forward * randomRotation * Time.deltaTime);

			if (Time.time >= endTime) {
				// Clearing startTime stops any further movement, so DoAttack runs only once.
				startTime = 0;
				DoAttack ();
			}
		}
	}

    protected override void DoAttack()
    {
        // Don't damage body parts on purpose
        CollideWall(null, transform.position);
    }
}
