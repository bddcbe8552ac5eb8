/*
 * Gives a melee scythe a shadow trail that follows its facing and spin. Each successful boss hit
 * also has a chance to spawn a spider and a spawn effect.
 */
using System;
using UnityEngine;

public class ScytheWeaponScript : MeleeWeaponScript
{
	public GameObject spiderPrefab;

	public GameObject spiderSpawnPSPrefab;

	public ParticleSystem Shadow;

	public ParticleSystem ShadowFlipped;

	public float spiderSpawnChance = 0.3f;

	private float prevX;

	private float newX;

	protected override void Update()
	{
		base.Update();
		ScytheWeaponScript scytheWeaponScript = this;
		float x = base.gameObject.transform.localScale.x;
		this.newX = x;
		scytheWeaponScript.newX = x;
		// Emission switches only when localScale.x changes direction, so an unchanged scale keeps
		// the current trail.
		if (this.prevX < this.newX)
		{
			this.Shadow.enableEmission = true;
			this.ShadowFlipped.enableEmission = false;
		}
		else if (this.prevX > this.newX)
		{
			this.Shadow.enableEmission = false;
			this.ShadowFlipped.enableEmission = true;
		}
		// Converts the z angle from degrees to radians and negates it; only the trail for the
		// current facing is updated.
		float startRotation = -base.gameObject.transform.eulerAngles.z * 0.0174532924f;
		if (this.newX < 0f)
		{
			this.ShadowFlipped.startRotation = startRotation;
		}
		else
		{
			this.Shadow.startRotation = startRotation;
		}
		this.prevX = this.newX;
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		if (base.AttackBoss(bodyPart, position))
		{
			if ((float)UnityEngine.Random.value <= this.spiderSpawnChance)
			{
				// The spider is placed at z -0.5 and its effect at z -1, and the spider inherits
				// this weapon's level.
				position.z = -0.5f;
				UnityEngine.Object.Instantiate<GameObject>(this.spiderPrefab, position, Quaternion.identity).GetComponent<SpiderWeaponScript>().InitWeapon(this.weaponLevel);
				position.z = -1f;
				UnityEngine.Object.Instantiate<GameObject>(this.spiderSpawnPSPrefab, position, Quaternion.identity);
			}
			return true;
		}
		return false;
	}
}
