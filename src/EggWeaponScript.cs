/*
 * Runs an egg that hatches a creature when both feet keep touching it. Trigger callbacks set a
 * flag for each foot by collider object name, and the HatchCheck coroutine started from InitWeapon
 * reads those flags every 0.3 seconds. The coroutine adds time to a counter while both flags hold
 * and zeroes it otherwise. When the counter reaches eggHatchTime it explodes, spawns a random
 * creature, pushes the local boss's body upward, plays a sound and adds objective progress.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


//------------------------------------------------------------------------
public class EggWeaponScript : WeaponScript
{
	/// <summary>
	/// Seconds of continuous two-foot contact needed to hatch, measured in the 0.3 second steps of
	/// HatchCheck.
	/// </summary>
	public float eggHatchTime;
	public float hatchCounter;
	public GameObject[] creatures;
	
	/// <summary>
	/// Matched only against the exact object names "leftFoot" and "rightFoot"; OnTriggerStay sets
	/// them again every physics step, so a flag stays true until the matching OnTriggerExit clears
	/// it.
	/// </summary>
	private bool isTouchingLeftFoot;
	private bool isTouchingRightFoot;
	
	public float forceUp = 500f;
	
	public AudioClip hatchSound;
	
	//------------------------------------------------------------------------
	// Init this weapon with passed in level
	//------------------------------------------------------------------------
	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);
		
		hatchCounter = 0;
		// Each InitWeapon call starts its own HatchCheck loop, which runs until the object is
		// destroyed or its coroutines are stopped.
		StartCoroutine(HatchCheck());
		
		isTouchingLeftFoot = false;
		isTouchingRightFoot = false;
	}
	
	//------------------------------------------------------------------------
	protected virtual void OnTriggerEnter(Collider collider)
	{
		string colliderName = collider.gameObject.name;
		if(colliderName == "leftFoot")
		{
			isTouchingLeftFoot = true;
		}
		else if(colliderName == "rightFoot")
		{
			isTouchingRightFoot = true;
		}
	}
	
	//------------------------------------------------------------------------
	protected virtual void OnTriggerStay(Collider collider)
	{
		string colliderName = collider.gameObject.name;
		if(colliderName == "leftFoot")
		{
			isTouchingLeftFoot = true;
		}
		else if(colliderName == "rightFoot")
		{
			isTouchingRightFoot = true;
		}
	}
	
	//------------------------------------------------------------------------
	protected virtual void OnTriggerExit(Collider collider)
	{
		string colliderName = collider.gameObject.name;
		if(colliderName == "leftFoot")
		{
			isTouchingLeftFoot = false;
			Debug.Log("Left Foot Out");
		}
		else if(colliderName == "rightFoot")
		{
			isTouchingRightFoot = false;
			Debug.Log("Right Foot Out");
		}
	}
	
	//------------------------------------------------------------------------
	public IEnumerator HatchCheck()
	{
		while( true )
		{
			yield return( new WaitForSeconds(0.3f ));
			if(isTouchingLeftFoot && isTouchingRightFoot)
			{
				// With eggHatchTime 1.0, the counter reads 0.3, 0.6, 0.9 and then 1.2, so the egg
				// hatches on the fourth tick, about 1.2 seconds after both feet arrive.
				hatchCounter += 0.3f;
			}
			else
			{
				hatchCounter = 0;
			}
			
			if(hatchCounter >= eggHatchTime)
			{
				GameObject particleSystem = (explosionPSOnBossPrefab != null && explosionPSOnBossPrefab.Length > 0) ? explosionPSOnBossPrefab[UnityEngine.Random.Range(0, explosionPSOnBossPrefab.Length)] : null;
				DoExplosion(particleSystem, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position, explosionDamagesBoss);
				
				GameObject creature = creatures[UnityEngine.Random.Range(0, creatures.Length)];
				GameObject spawnedCreature = Instantiate(creature) as GameObject;
				
				Vector3 spawnedCreaturePosition = transform.position;
				// A fixed z of 0.1 places the creature on the play plane, whatever depth the egg
				// itself is at.
				spawnedCreaturePosition.z = 0.1f;
				spawnedCreature.transform.position = spawnedCreaturePosition;
				
				BossScript localBoss = BossController.instance.GetLocalBoss();
				// ForceMode.Acceleration ignores the body's mass, so the same upward kick applies
				// to any boss.
				localBoss.body.rigidbody.AddForce(Vector3.up * forceUp, ForceMode.Acceleration);
				
				AudioController.instance.PlayWeaponSound(hatchSound, transform.position, 1f);
				ObjectiveController.instance.TryAndAddProgress(ObjectiveID.objEggHatch, 1);
			}
		}
	}
}
