/*
 * A grenade that toggles its glow every 0.1 s and explodes after explosionTime seconds. On
 * explosion, while numSplittingTimes is above zero, it clones itself numSplitBombs times; each
 * clone gets one fewer split, half the radius, three-quarter scale and an upward, randomly
 * sideways impulse. With the defaults this gives 2 and then 4 more bombs. The shells are then
 * released to physics, the glow renderer is turned off, and the level's effect object is active
 * only around the base explosion call.
 */
using UnityEngine;

public class MiniBombsWeaponScript : WeaponScript {

	public GameObject topShell;
	public GameObject botShell;
	public GameObject glow;
	public float explosionTime = 3f;
	public float randomTorqueOnCreationMax;
	
	public GameObject[] grenadeExplosionPrefabs;

	private int numSplitBombs = 2;
	public int numSplittingTimes = 2;

	public override void InitWeapon(int weaponLevel = 0) {
		
		base.InitWeapon(weaponLevel);
		
		Invoke("DoExplosion", explosionTime);
		
		InvokeRepeating("Blink", 0f, 0.1f);

		// Adds a random spin about z only when a maximum is set.
		if(randomTorqueOnCreationMax != 0){
			Rigidbody rb = GetComponent<Rigidbody>();
			if(rb != null) {
				rb.AddTorque(0f, 0f, Random.Range(-randomTorqueOnCreationMax, randomTorqueOnCreationMax));
			}
		}
	}

	public override GameObject DoExplosion() {		

		// Cancelling both invokes lets DoExplosion be called early without running a second time
		// from the timer.
		CancelInvoke("DoExplosion");
		CancelInvoke("Blink");


		if(this.numSplittingTimes > 0){
			for(int i = 0; i < numSplitBombs; i++){
				
				GameObject newMiniBombs = Instantiate(this.gameObject, transform.position, transform.rotation) as GameObject;
				// The impulse matches gravity's size pointing up, plus a random horizontal push of
				// up to 5.
				newMiniBombs.GetComponent<Rigidbody>().AddForce(-Physics.gravity + Vector3.left * Random.Range(-5.0f, 5.0f),ForceMode.Impulse);
				MiniBombsWeaponScript mbScript = newMiniBombs.GetComponent<MiniBombsWeaponScript>();
				mbScript.destroyOnExplosion = true;
				mbScript.numSplittingTimes = this.numSplittingTimes - 1;
				// The split count and destroy flag are set before InitWeapon, which starts the
				// clone's own fuse and blinking.
				mbScript.InitWeapon(weaponLevel);
				// Halves the start size of particle systems under the clone's effect object for
				// this level.
				foreach(Transform trans in mbScript.grenadeExplosionPrefabs[weaponLevel].transform){
					if(trans.GetComponent<ParticleSystem>() != null){
						trans.GetComponent<ParticleSystem>().startSize *= 0.5f;
					}
				}
				mbScript.explosionRadius = this.explosionRadius * 0.5f;
				
				newMiniBombs.transform.localScale = newMiniBombs.transform.localScale * 0.75f;
			}
		}


		topShell.GetComponent<Rigidbody>().isKinematic = false;
		botShell.GetComponent<Rigidbody>().isKinematic = false;
		glow.GetComponent<MeshRenderer>().enabled = false;

		GameObject trailOfSparks = grenadeExplosionPrefabs[weaponLevel];

		trailOfSparks.SetActive(true);
		
		base.DoExplosion(trailOfSparks, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position, explosionDamagesBoss);

		trailOfSparks.SetActive(false);
			
		// Returns null rather than the effect object.
		return null;
	}

	protected override void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
			if(collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr) {
				AudioController.instance.PlayWeaponSound(collideBossSounds, transform.position);
			}
		} else if(collision.gameObject.tag == GameConstants.TAG_WALL) {
			if(collision.relativeVelocity.sqrMagnitude >= collisionWallVelocitySqr) {
				AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position);
			}
		} else {
			// Collisions with anything other than a boss part or a wall also play the wall sounds,
			// using their own velocity threshold.
			if(collision.relativeVelocity.sqrMagnitude >= collisionOtherVelocitySqr) {
				AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position);
			}
		}
	}

	void Blink() {
		// Toggles from the glow's current hierarchy state.
		glow.SetActive(!glow.activeInHierarchy);
		
	}

}
