/*
 * Scatters shard weapons when it explodes. Before the base explosion, one copy of each shard
 * prefab is created within shardExplosionRadius of this object with a random z rotation. A copy
 * that has a ShardWeaponScript gets this weapon's ID, level and color, an outward explosion force
 * and registration with the WeaponController.
 */
using System;
using UnityEngine;

public class ShardCreatorWeaponScript : WeaponScript
{
	public GameObject[] shardsToCreate;

	public Color shardColor = Color.white;

	public float shardExplosiveForce = 1000f;

	public float shardExplosionRadius = 1f;

	public float shardExplosionUpwardMult = 1f;

	public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode)
	{
		this.CreateShards();
		// The base explosion always gets ForceMode.Force, whatever iForceMode was passed.
		return base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, ForceMode.Force);
	}

	public virtual GameObject[] CreateShards()
	{
		if (this.shardsToCreate == null || this.shardsToCreate.Length == 0)
		{
			return null;
		}
		// The result matches shardsToCreate index for index, and the slots for null prefabs stay
		// null.
		GameObject[] array = new GameObject[this.shardsToCreate.Length];
		for (int i = 0; i < this.shardsToCreate.Length; i++)
		{
			if (!(this.shardsToCreate[i] == null))
			{
				// insideUnitCircle has no z component, so shards spawn at this object's depth.
				Vector3 position = base.transform.position + (Vector3)UnityEngine.Random.insideUnitCircle * this.shardExplosionRadius;
				Quaternion rotation = Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(0f, 360f));
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.shardsToCreate[i], position, rotation);
				ShardWeaponScript component = gameObject.GetComponent<ShardWeaponScript>();
				if (component != null)
				{
					component.weaponID = this.weaponID;
					component.InitWeapon(this.weaponLevel);
					component.SetShardColor(this.shardColor);
					if (component.rigidbody != null)
					{
						component.rigidbody.AddExplosionForce(this.shardExplosiveForce, base.transform.position, this.shardExplosionRadius, this.shardExplosionUpwardMult);
					}
					Singleton<WeaponController>.instance.RegisterWeapon(gameObject);
				}
				array[i] = gameObject;
			}
		}
		return array;
	}
}
