/*
 * Provides a C4 bomb that explodes only once. InitWeapon shifts its depth slightly and gives it a
 * random roll. Explode uses the normal explosion unless the bomb is attached to a water balloon;
 * in that case it bursts the balloon, counts toward an objective and makes a larger water blast.
 * OnRecycle resets the state so the bomb can be reused.
 */
using UnityEngine;

public class C4BombWeaponScript : WeaponScript {
	
	
	public float[] chanceToSeverLimbsOnHit = new float[2];
	public GameObject C4Light;
	
	public GameObject waterExplodePS;
	public AudioClip waterExplosionSound;

	private bool exploded = false;

	bool balloonAttached = false;
	
	public override void InitWeapon(int weaponLevel){
		base.InitWeapon(weaponLevel);
		
		// A random z offset of up to 0.005 gives bombs placed in the same spot slightly different
		// depths.
		Vector3 newScale = transform.position;
		newScale.z = newScale.z + Random.Range(-0.005f, 0.005f);
		transform.position = newScale;
		
		//Set to be z-randomly
		transform.rotation = Quaternion.Euler(0,0,  Random.Range(-90f, 90f));
	}
	
	public void Explode() {
		if(!exploded){
			if(balloonAttached){
				WaterBalloonWeaponScript balloon = GetComponentInParent<WaterBalloonWeaponScript>();
				if(balloon != null){
					balloon.destroyOnExplosion = true;
					balloon.DoExplosion();
				ObjectiveController.instance.TryAndAddProgress(ObjectiveID.objC4Balloon, 1);
				}
				// The balloon blast uses ten times the force and twice the radius of the normal
				// explosion.
				DoExplosion(waterExplodePS,explosionForce*10,explosionTorque,explosionRadius*2, explosionUpwardMult, transform.position, explosionDamagesBoss, explosionForceMode);
				AudioController.instance.PlayWeaponSound(waterExplosionSound, null, 1f);
			}
			else{
				DoExplosion();
			}
			exploded = true;
		}
	}

	public void TurnOnC4Light(){
		if(C4Light != null){
			C4Light.SetActive(true);
		}
	}
	
	public void AttachedToBalloon(){
		balloonAttached = true;
	}

	/// <summary>
	/// Marking the bomb as exploded here makes a later Explode call from the manager's list do
	/// nothing.
	/// </summary>
	protected override void OnDestroy(){
		exploded = true;
		base.OnDestroy();
	}
	
	protected override void OnRecycle(){
		if(C4Light != null){
			C4Light.SetActive(false);
		}
		balloonAttached = false;
		exploded = false;
		base.OnRecycle();
	}
}
