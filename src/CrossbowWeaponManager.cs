/*
 * Drives a crossbow gun that shows its loaded arrows as model pieces and can sometimes spawn an
 * exploding arrow. Start and a finished reload set currentArrow to the full arrow count, and each
 * successful shot from the base FireGun hides one arrow. ReloadWeapon starts a coroutine that
 * ejects a physics copy of the clip and refills the arrows. CreateWeapon enforces the per-level
 * active cap, reuses a recycled shot when it can, and otherwise rolls boomArrowChance to pick the
 * exploding or normal prefab. Every created shot is tracked, initialised and registered with
 * WeaponController.
 */
using UnityEngine;
using System.Collections;


public class CrossbowWeaponManager : GunWeaponManager
{
	public GameObject explodingArrow;
	public GameObject[] arrows;
	/// <summary>
	/// Number of arrow models still shown, from 0 to arrows.Length; arrows[currentArrow-1] is the
	/// next one to hide.
	/// </summary>
	int currentArrow;

	/// <summary>
	/// Per-level probability from 0 to 1 that a newly instantiated shot uses explodingArrow;
	/// indexed by weaponLevel like the other per-level arrays.
	/// </summary>
	public float[] boomArrowChance;

	void Start() {
		currentArrow = arrows.Length;
	}

	override public void ReloadWeapon(){
		ammoReloadTimer = reloadTime[weaponLevel];
		if (ammoClip) {
			// The clip animation runs only when the weapon has a clip model.
			StartCoroutine ("ReloadAnimation");
		}
	}

	/// <summary>
	/// Reload timing for reloadTime 2: the copy is ejected and the arrows are refilled at 0.2 s,
	/// and the real clip snaps back at 1.2 s.
	/// </summary>
	protected IEnumerator ReloadAnimation() {
		//deal with the ammo clip
		GameObject oldClip = Instantiate (ammoClip) as GameObject;
		Transform clipT = ammoClip.transform;
		Transform oldClipT = oldClip.transform;
		Vector3 originalPos = clipT.localPosition;

		oldClipT.parent = this.transform;
		oldClipT.localScale = clipT.localScale;
		oldClipT.localPosition = clipT.localPosition;
		oldClipT.rotation = clipT.rotation;
		// The real clip stays parked off screen until the end of the coroutine, so only the copy
		// is seen leaving.
		clipT.position = GameConstants.POS_OFF_SCREEN; //Hide new one off screen
		yield return new WaitForSeconds(reloadTime[weaponLevel] * 0.1f);

		//add physics and spin it off into the distance
		Rigidbody oldClipRigidbody = oldClip.AddComponent<Rigidbody> ();
		// Z position and rotation are frozen, so the ejected copy stays in the 2D play plane and
		// falls without spinning.
		oldClipRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		oldClipRigidbody.mass = 2;
		oldClipRigidbody.AddRelativeForce (Vector3.down * clipEjectForce * flipScale, ForceMode.Impulse);
		oldClipRigidbody.GetComponent<BoxCollider>().isTrigger = false;

		// Unparenting only after the force is applied lets the copy fly free of the weapon's later
		// movement.
		oldClipT.parent = null;

		//refill the arrows
		for(int a =0;a<arrows.Length;a++){
			arrows[a].SetActive(true);
		}
		// The arrows are refilled here, in the middle of the animation, not when the coroutine
		// ends.
		currentArrow = arrows.Length;

		//start the clean up of the clip
		AutoDestroyObject script = oldClip.AddComponent<AutoDestroyObject> ();
		script.destroyTime = clipDestroyTime;
		Singleton<WeaponController>.instance.RegisterWeapon(oldClip);

		AudioController.instance.PlaySound (clipEjectSound, transform.position, 1f);

		//Wait for animation to finish
		yield return new WaitForSeconds(reloadTime[weaponLevel] * 0.5f);

		//clip back onto the model
		clipT.localPosition = originalPos;
		AudioController.instance.PlaySound (clipReloadSound, transform.position, 1f);
	}

	override protected WeaponScript FireGun(Vector3 aimVector, bool isAutoFire)
	{
		WeaponScript firedShot = base.FireGun (aimVector, isAutoFire);
		// A shot is counted only when the base fired one, and the count stops at zero. With 5
		// arrows, the first shot hides arrows[4] and the fifth hides arrows[0].
		if (firedShot != null && currentArrow > 0) {
			arrows[currentArrow-1].SetActive(false);
			currentArrow -=1;
		}
		return firedShot;
	}

	override public WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation) {
		// A negative maximumCount means no cap. At the cap, creation either fails and returns
		// null, or the oldest tracked shot at index 0 is destroyed to make room.
		if (maximumCount[weaponLevel] >= 0 && allActiveWeapons.Count >= maximumCount[weaponLevel]) {
			if (maxCountPreventsCreation) {
				return null;
			} else if (allActiveWeapons[0] != null) {
				allActiveWeapons[0].DestroyWeapon();
			}
		}

		GameObject newWeapon = null;
		WeaponScript newWeaponScript = null;
		// A dequeued entry that is null, or whose Get returns null, falls through to a fresh
		// instantiation below.
		if (recycleQueue.Count > 0) {
			RecycleObject recycleObject = recycleQueue.Dequeue();
			if (recycleObject != null) {
				newWeapon = recycleObject.Get (spawnPos, rotation);
			}
		}
		if (newWeapon == null) {
			// The roll is made only for new instances. With a chance of 0.2, about one fresh shot
			// in five is explosive, while recycled shots keep the prefab they were made from.
			if(Random.value < boomArrowChance[weaponLevel])
			{ newWeapon = Instantiate (explodingArrow, spawnPos, rotation) as GameObject; }
			else
			//CrossBow particular line
			{ newWeapon = Instantiate (weaponPrefab, spawnPos, rotation) as GameObject; }

			//Set Callbacks for Recycle object
			if (newWeapon != null) {
				RecycleObject recycleObject = newWeapon.GetComponent<RecycleObject> ();
				if (recycleObject != null) {
					// The recycle callback is attached once, when the object is first created, so
					// later reuses do not attach it again.
					recycleObject.Init (this.RecycleObjectsHandler);
				}
			} else {
				Debug.LogError ("Unable to instantiate <" + weaponPrefab + ">");
			}
		}
		if (newWeapon != null) {
			newWeaponScript = newWeapon.GetComponent<WeaponScript> ();
			if (newWeaponScript != null) {
				newWeaponScript.InitWeapon (weaponLevel);
				newWeaponScript.ApplyCustomization (currentCustomization);
				// Every returned shot is added to allActiveWeapons, which the cap check above
				// counts, and it reports back through WeaponDestroyHandler.
				newWeaponScript.destroyWeaponDelegate += this.WeaponDestroyHandler;
				allActiveWeapons.Add (newWeaponScript);
				Singleton<WeaponController>.instance.RegisterWeapon(newWeapon);
			} else {
				Debug.LogError ("Unable to find WeaponScript in <" + newWeapon + ">");
			}
		}
		return newWeaponScript;
	}
}
