/*
 * A flare projectile that, after splitDelay, clones itself into several flares and destroys the
 * original. The clones are marked as split so they never split again. On collision, each flare
 * swaps its bullet sprite for the fire sprite, and it is destroyed after autoDestroyTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlareGunWeaponScript : ProjectileWeaponScript {

	public int numberOfSplit = 3;
	public float splitDelay;
	private bool isSplit = false;

	public GameObject bulletSprite; // Sprite of the flare
	public GameObject fire; // Sprite of the flared flare

	protected override void Awake () {
		base.Awake ();

		StartCoroutine (SplitInto (3)); 
		Invoke ("RemoveFire", autoDestroyTime);
	}

	// Split into several flares after a delay
	IEnumerator SplitInto(int count){

		yield return new WaitForSeconds (splitDelay);
		
		if (!isSplit) {
			for(int i = 0; i < count; i++){
				// The clone's own Awake also starts SplitInto. SetSplit(true) runs before that
				// clone's delay ends, so the clone skips splitting.
				GameObject newFlare = Instantiate (gameObject, transform.position, transform.rotation);
				newFlare.GetComponent<FlareGunWeaponScript>().SetSplit(true);
				
				// Each copy keeps the parent's velocity plus 3·i upward: copy 0 gets +0, copy 1
				// gets +3, and copy 2 gets +6.
				newFlare.GetComponent<Rigidbody>().velocity = gameObject.GetComponent<Rigidbody>().velocity + Vector3.up * i * 3;
			}		
			Destroy (gameObject);
		}
	}

	public void SetSplit(bool split) {
		isSplit = split;
	}

	protected override void OnCollisionEnter(Collision collision)
	{
		bulletSprite.SetActive(false);
		fire.SetActive(true);
		base.OnCollisionEnter(collision);
	}

	private void RemoveFire() {
		Destroy (gameObject);
	}

	
}
