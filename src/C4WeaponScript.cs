/*
 * Provides a basic C4 weapon: InitWeapon jitters its depth and rotation, and Explode runs the
 * standard explosion each time it is called, with no once-only guard.
 */
using UnityEngine;

public class C4WeaponScript : WeaponScript {
	
	
	public float[] chanceToSeverLimbsOnHit = new float[2];

	
	public override void InitWeapon(int weaponLevel){
		base.InitWeapon(weaponLevel);
		
		Vector3 newScale = transform.position;
		newScale.z = newScale.z + Random.Range(-0.005f, 0.005f);
		transform.position = newScale;
		
		//Set to be z-randomly
		transform.rotation = Quaternion.Euler(0,0,  Random.Range(-90f, 90f));
	}
	
	public void Explode() {
		DoExplosion();
	}
}
