/*
 * Runs a melee sword that adds fire effects to its hits. Explosions also spawn a hit particle
 * chosen by weapon level. A hit that the base class accepts shakes the camera and may throw off a
 * fire object with a small random push.
 */
using UnityEngine;
using System;

//------------------------------------------------------------------------
public class FireSwordWeaponScript : MeleeWeaponScript
{
	public GameObject[] hitPS;
	public GameObject firePrefab;
	public float spawnFireChance;
	
	//------------------------------------------------------------------------
	public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque,
                                      float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, 
                                      ForceMode iForceMode = ForceMode.Force)
	{
		// hitPS needs an element for every weapon level; a null element only skips the extra
		// particle.
		GameObject ps = hitPS[weaponLevel];
		if (ps != null) 
		{
			Vector3 psSpawnPos = iPosition;
			// With explosionPSInFrontOfBoss set, the particle is placed at z -1, in front of the
			// boss; otherwise it keeps the explosion's depth.
			psSpawnPos.z = explosionPSInFrontOfBoss ? -1f : psSpawnPos.z;
			
			StageController.instance.CreateManagedPS(ps, psSpawnPos, Quaternion.identity);
		}
		return base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, iForceMode);
	}
		
	//------------------------------------------------------------------------
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		if (base.AttackBoss(bodyPart, position)) 
		{
			CameraController.instance.ShakeCamera(0.25f, 0.2f);
			// spawnFireChance is a probability from 0 to 1; at 0.25 about one successful hit in
			// four spawns fire.
			if (UnityEngine.Random.value <= spawnFireChance)
			{
				GameObject firePS = (GameObject)Instantiate(firePrefab, position, Quaternion.identity);
				// insideUnitCircle gives an XY direction of length at most 1, applied as an
				// instant velocity change.
				firePS.GetComponent<Rigidbody>().AddForce((Vector3)UnityEngine.Random.insideUnitCircle, ForceMode.VelocityChange);
			}
			return true;
		}
		return false;
	}
}
