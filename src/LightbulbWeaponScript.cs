/*
 * A shard-creating weapon that rolls once per InitWeapon for a powered-up state. When powered,
 * hits electrocute and scale coins and damage, the explosion adds an extra particle effect, and
 * every shard gets a 5 s boss-collision cooldown.
 */
using System;
using UnityEngine;

public class LightbulbWeaponScript : ShardCreatorWeaponScript
{
	public bool isPoweredUp { get; protected set; }

	public GameObject lightbulbPS;

	public GameObject explosionPS;

	public float powerUpChance = 0.2f;

	public float powerUpBonus = 5f;

	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);
		// With powerUpChance 0.2, about one weapon in five is powered up.
		isPoweredUp = UnityEngine.Random.value < powerUpChance;
		if (lightbulbPS != null)
		{
			lightbulbPS.SetActive(isPoweredUp);
		}
	}

	protected override void SendBossDamage(BodyPart bodyPart, float coinMultiplier, float damageMultiplier, BossActionStateID actionState)
	{
		if (isPoweredUp)
		{
			actionState = BossActionStateID.Electrocute;
			// Example: with powerUpBonus 5, multipliers of 1 become 5.
			coinMultiplier *= powerUpBonus;
			damageMultiplier *= powerUpBonus;
		}
		base.SendBossDamage(bodyPart, coinMultiplier, damageMultiplier, actionState);
	}

	public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode)
	{
		if (isPoweredUp)
		{
			Singleton<StageController>.instance.CreateManagedPS(explosionPS, base.transform.position, Quaternion.identity);
		}
		return base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, iForceMode);
	}

	public override GameObject[] CreateShards()
	{
		GameObject[] shards = base.CreateShards();
		foreach (GameObject shard in shards)
		{
			if (isPoweredUp)
			{
				// Shards keep their prefab cooldown when not powered.
				shard.GetComponent<WeaponScript>().collisionBossCooldown = 5f;
			}
		}
		return shards;
	}
}
