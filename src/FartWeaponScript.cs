/*
 * Runs a fart cloud that damages any body part inside a growing sphere trigger. Awake disables the
 * trigger and schedules its activation after initialDelay. From then on, Update interpolates the
 * radius from startRadius to endRadius over expansionTime and then disables the component. Body
 * parts are cached by collider on entry and attacked on every trigger stay. On destruction, the
 * particle system is detached so it can fade out on its own.
 */
using UnityEngine;
using System.Collections.Generic;

//------------------------------------------------------------------------
public class FartWeaponScript : WeaponScript
{
	public ParticleSystem fartPS;
	public SphereCollider attackTrigger;
	
	protected float startRadius = 0.75f;
	protected float endRadius = 1.75f;
	protected float initialDelay = 0.3f;
	protected float expansionTime = 4f;
	protected float psDestroyTime = 5f;
	
	protected float startTime;
	protected float endTime;
	
	/// <summary>
	/// OnTriggerStay looks parts up here instead of calling GetComponent every physics step.
	/// Entries are added only by OnTriggerEnter.
	/// </summary>
	protected Dictionary<Collider, BodyPart> allBodyPartDict = new Dictionary<Collider, BodyPart>();

	//------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
		
		SetAttackTriggerActive(false);
		
		// Wait before attack
		startTime = Time.time + initialDelay;
		// The expansion runs from 0.3 to 4.3 seconds after Awake.
		endTime = startTime + expansionTime;
		Invoke("DelayStartAttack", initialDelay);
	}
	
	//------------------------------------------------------------------------
	protected void Update()
	{
		if(Time.time > startTime)
		{
			// Two seconds into the expansion, the radius is Lerp(0.75, 1.75, 0.5) = 1.25; Lerp
			// clamps after endTime.
			attackTrigger.radius = Mathf.Lerp(startRadius, endRadius, (Time.time - startTime) / (endTime - startTime));
		}
		
		if(Time.time > endTime)
		{
			// Disabling stops Update, so the radius stays at endRadius.
			this.enabled = false;
		}
	}

	//------------------------------------------------------------------------
	protected void OnTriggerEnter(Collider collider) {
		if(collider.tag == GameConstants.TAG_BODY_PART && allBodyPartDict.ContainsKey(collider) == false)
		{
			allBodyPartDict[collider] = collider.GetComponent<BodyPart>();
		}
	}
	
	//------------------------------------------------------------------------
	protected void OnTriggerStay(Collider collider)
	{
		if(collider.tag == GameConstants.TAG_BODY_PART)
		{
			BodyPart bodyPart = allBodyPartDict[collider];
			if(bodyPart != null)
			{
				AttackBoss(bodyPart, bodyPart.transform.position);
			}
		}
	}
	
	//------------------------------------------------------------------------
	protected void DelayStartAttack()
	{
		// Trigger attack
		SetAttackTriggerActive(true);
	}
	
	//------------------------------------------------------------------------
	protected void SetAttackTriggerActive(bool isActive)
	{
		attackTrigger.enabled = isActive;
	}
	
	//------------------------------------------------------------------------
	public override void DestroyWeapon()
	{
		// The cloud is detached and its emission stopped, so existing particles drift on for
		// psDestroyTime seconds after the weapon is destroyed.
		fartPS.transform.parent = null;
		fartPS.enableEmission = false;
		AutoDestroyObject destroyer = fartPS.gameObject.AddComponent<AutoDestroyObject>();
		destroyer.destroyTime = psDestroyTime;
		StageController.instance.AddManagedPS(fartPS.gameObject);
		base.DestroyWeapon();
	}
}
