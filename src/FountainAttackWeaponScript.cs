/*
 * Explodes on the first contact, disabling its box collider first so later contacts do not trigger
 * more explosions. Each struck body part gets a random sideways push.
 */
using UnityEngine;

public class FountainAttackWeaponScript : WeaponScript {

	protected override void OnCollisionEnter(Collision collision)
	{
		GetComponent<BoxCollider>().enabled = false;
		DoExplosion();
		
		base.OnCollisionEnter(collision);
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		if (bodyPart != null)
		{
			// The integer Random.Range(-1, 2) returns -1, 0 or 1, giving a left push, no push or a
			// right push.
			bodyPart.AddForce(Vector3.right * explosionTorque * Random.Range(-1, 2), ForceMode.Impulse);
			
			return base.AttackBoss(bodyPart, position);
		}
		
		return false;
	}

	protected override GameObject CreateRemains(BodyPart bodyPart, Vector3 position, GameObject remainPrefab)
	{
		GameObject newRemain = base.CreateRemains(bodyPart, position, remainPrefab);
		
		if (newRemain != null)
		{
			// Moves the remains to local (0, 0, -1) relative to the parent that the base method
			// set.
			newRemain.transform.localPosition = -Vector3.forward;
			
			return newRemain;
		}

		return null;
	}

}
