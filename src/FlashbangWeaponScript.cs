/*
 * A grenade whose explosion also spawns a flash effect and then runs the grenade explosion chosen
 * by weaponLevel at its own position.
 */
using UnityEngine;

public class FlashbangWeaponScript : GrenadeWeaponScript
{
	public GameObject flashEffectPrefab;
	public float dizzyChance = 0.1f;

	public override GameObject DoExplosion ()
	{
		// Cancels any pending Invoke of DoExplosion on this component so the explosion does not
		// run a second time.
		base.CancelInvoke("DoExplosion");

		GameObject defaultExplosionGO = Instantiate(flashEffectPrefab) as GameObject;
		
		GameObject explosionToUse = grenadeExplosionPrefabs[weaponLevel];
		
		return DoExplosion(explosionToUse, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position, explosionDamagesBoss, ForceMode.Force);
	}
}
