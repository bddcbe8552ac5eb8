/*
 * A kunai projectile. Until it has attached, its first explosion call swaps the flying paper for
 * the hit paper and waits a second before calling DoExplosion again; once attached, it explodes
 * through the base class.
 */
using System.Collections;
using UnityEngine;

public class KunaiWeaponScript : ProjectileWeaponScript
{
	public GameObject flyingPaper;

	public GameObject hitPaper;

	public tk2dSprite[] flyingAnimSprites = new tk2dSprite[2];

	protected void Awake()
	{
		base.Awake();
		hitPaper.SetActive(false);
	}

	public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode)
	{
		if (hasAttached)
		{
			// Objective progress counts only when a spawned Sai weapon object is found in the
			// scene by name.
			GameObject saiWeapon = GameObject.Find("SaiWeaponPrefab(Clone)");
			if (saiWeapon != null)
			{
				Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objKunai, 1);
			}
			return base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, iForceMode);
		}
		hitPaper.SetActive(true);
		flyingPaper.SetActive(false);
		StartCoroutine(DestroyAfter());
		return null;
	}

	private IEnumerator DestroyAfter()
	{
		yield return new WaitForSeconds(1f);
		DoExplosion();
	}
}
