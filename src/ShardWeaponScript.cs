/*
 * A shard that sticks into a boss. Each init may arm it to stab, a wall bounce always re-arms it,
 * and a stab on a boss body part disarms it and pins it to that part. The pinned shard shows blood
 * tinted to match the player's blood option. The last explosion object it created is kept, so a
 * stab can also leave that explosion's blood on the part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShardWeaponScript : WeaponScript
{
	public Rigidbody rigidbody;

	public tk2dSprite[] shardSprites;

	public tk2dSprite[] spritesDisabledOnAttach;

	public tk2dSprite bloodSprite;

	public List<BloodColorPair> allBloodColors;

	protected bool canStabBoss;

	protected GameObject lastExplosionGO;

	public float destroyTimeOnBoss = 15f;

	public float initialAttachChance = 0.2f;

	public float chanceToShowBlood = 0.2f;

	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);
		this.SetBlood(false);
		for (int i = 0; i < this.shardSprites.Length; i++)
		{
			this.shardSprites[i].gameObject.SetActive(true);
		}
		if (UnityEngine.Random.value < this.initialAttachChance)
		{
			this.canStabBoss = true;
		}
		// With the default of 0.2, about 80% of shards lose their on-boss effect prefab.
		if (UnityEngine.Random.value >= this.chanceToShowBlood)
		{
			this.explosionPSOnBossPrefab = null;
		}
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		// An unarmed shard makes no boss attack at all.
		if (!this.canStabBoss)
		{
			return false;
		}
		bool flag = base.AttackBoss(bodyPart, position);
		if (flag)
		{
			this.canStabBoss = false;
			this.AttachToBoss(bodyPart, position);
		}
		return flag;
	}

	protected override bool CollideWall(Collider wall, Vector3 position)
	{
		this.canStabBoss = true;
		return base.CollideWall(wall, position);
	}

	protected void AttachToBoss(BodyPart bodyPart, Vector3 position)
	{
		if (bodyPart == null)
		{
			return;
		}
		Vector3 position2 = base.transform.position;
		Collider component = bodyPart.GetComponent<Collider>();
		// A shard outside the part's bounds is moved 20% to 50% of the way from the nearest bounds
		// point toward the part's center.
		if (!component.bounds.Contains(position2))
		{
			position2 = Vector3.Lerp(component.ClosestPointOnBounds(position2), component.transform.position, UnityEngine.Random.Range(0.2f, 0.5f));
		}
		// Sets z slightly below the part's z: 0.01 lower for the body and 0.001 lower for any
		// other part.
		if (bodyPart.bodyPartType == BodyPartType.Body)
		{
			position2.z = bodyPart.transform.position.z - 0.01f;
		}
		else
		{
			position2.z = bodyPart.transform.position.z - 0.001f;
		}
		base.StartCoroutine(this.DestroyIfOutsideOfBoss(component));
		Quaternion rotation = Quaternion.LookRotation(bodyPart.transform.position - position2, Vector3.back);
		rotation.x = 0f;
		rotation.y = 0f;
		// The collider, physics and collision detection are all turned off so that physics no
		// longer moves the pinned shard.
		base.collider.enabled = false;
		this.rigidbody.isKinematic = true;
		this.rigidbody.detectCollisions = false;
		base.transform.position = position2;
		base.transform.rotation = rotation;
		bodyPart.AttachGameObject(base.gameObject, false);
		this.SetBlood(true);
		if (this.lastExplosionGO != null)
		{
			BloodObject component2 = this.lastExplosionGO.GetComponent<BloodObject>();
			if (component2 != null)
			{
				GameObject go = component2.CreateBlood(this.bloodSprite.transform.position, Quaternion.identity);
				bodyPart.AttachGameObject(go, false);
			}
		}
		for (int i = 0; i < this.spritesDisabledOnAttach.Length; i++)
		{
			this.spritesDisabledOnAttach[i].gameObject.SetActive(false);
		}
		// On a boss the shard lasts for destroyTimeOnBoss, which is 15 seconds by default.
		this.ResetDestroyTimer(this.destroyTimeOnBoss);
	}

	private IEnumerator DestroyIfOutsideOfBoss(Collider bodyPartCollider)
	{
		yield return new WaitForSeconds(0.1f);
		// Destroys the shard if its position is outside the part's bounds 0.1 seconds after
		// pinning.
		if (!bodyPartCollider.bounds.Contains(base.transform.position))
		{
			this.DestroyWeapon();
		}
		yield break;
	}

	public void SetShardColor(Color color)
	{
		for (int i = 0; i < this.shardSprites.Length; i++)
		{
			this.shardSprites[i].color = color;
		}
	}

	public void SetBlood(bool enabled)
	{
		this.bloodSprite.gameObject.SetActive(enabled);
		if (enabled)
		{
			BloodID optionBloodID = Singleton<GameModel>.instance.optionBloodID;
			foreach (BloodColorPair bloodColorPair in this.allBloodColors)
			{
				// If no pair matches the option, the blood keeps its current color.
				if (bloodColorPair.bloodID == optionBloodID)
				{
					this.bloodSprite.color = bloodColorPair.color;
					break;
				}
			}
		}
	}

	public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode)
	{
		// Cached so that a later stab can spawn blood from this explosion's BloodObject.
		this.lastExplosionGO = base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, ForceMode.Force);
		return this.lastExplosionGO;
	}
}
