/*
 * Tracks which boss limbs pencil weapons have struck and rewards hitting all four. CreateWeapon
 * gives each pencil a reference back to this manager. Pencils then report hits and recycling
 * through AddBodyPartHit and RemoveBodyPart, and every hit runs CheckObjective. Once both hands
 * and both feet hold a pencil, objective progress is added, every recorded pencil's trail is
 * recolored, and removeTrail turns false. After 15 seconds, ClearTrails blanks those trails and
 * resets the lists and flags so the objective can be earned again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PencilWeaponManager : WeaponManager {
	
	/// <summary>
	/// Pencils read this right after reporting a hit. While it is true their trail is blanked on
	/// impact; while it is false, during the 15-second window, the trail stays visible.
	/// </summary>
	public bool removeTrail { get; private set; }
	
	private List<PencilWeaponScript> leftHandList;
	private List<PencilWeaponScript> rightHandList;
	private List<PencilWeaponScript> leftFootList;
	private List<PencilWeaponScript> rightFootList;
	private List<PencilWeaponScript> otherList;

	/// <summary>
	/// A limb flag stays true while its list holds at least one pencil, and RemoveBodyPart clears
	/// it when the list empties.
	/// </summary>
	private bool leftHandHit;
	private bool rightHandHit;
	private bool leftFootHit;
	private bool rightFootHit;

	protected override void Awake() {
		base.Awake();

		removeTrail = true;
		leftHandList = new List<PencilWeaponScript>();
		rightHandList = new List<PencilWeaponScript>();
		leftFootList = new List<PencilWeaponScript>();
		rightFootList = new List<PencilWeaponScript>();
		otherList = new List<PencilWeaponScript>();
	}
	
	public override WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation) {
		WeaponScript weapon = base.CreateWeapon(spawnPos, rotation);
		if (weapon != null) {
			PencilWeaponScript pencilWeapon = weapon.GetComponent<PencilWeaponScript>();
			if (pencilWeapon != null) {
				pencilWeapon.SetUpManager(this);
			}
		}

		return weapon;
	}

	public void AddBodyPartHit(BodyPartType bodypart, PencilWeaponScript pencilWeapon) {
		if (bodypart == BodyPartType.LeftHand) {
			leftHandList.Add(pencilWeapon);

			leftHandHit = true;
		} else if (bodypart == BodyPartType.RightHand) {
			rightHandList.Add(pencilWeapon);

			rightHandHit = true;
		} else if (bodypart == BodyPartType.LeftFoot) {
			leftFootList.Add(pencilWeapon);
			
			leftFootHit = true;
		} else if (bodypart == BodyPartType.RightFoot) {
			rightFootList.Add(pencilWeapon);
			
			rightFootHit = true;
		} else {
			// Hits on other parts never count toward the objective, but they are kept so their
			// trails are recolored and cleared with the rest.
			otherList.Add(pencilWeapon);
		}

		CheckObjective();
	}

	private void CheckObjective() {
		// The removeTrail check blocks repeat rewards during the window. Hits that arrive then are
		// still recorded and get cleared by the pending ClearTrails.
		if (leftHandHit && rightHandHit && leftFootHit && rightFootHit && removeTrail) {
			Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objPencilHit, 1);

			for (int i=0; i<leftHandList.Count; i++) {
				PencilWeaponScript weaponScript = leftHandList[i];
				if (weaponScript != null) {
					// ResetTrail runs as a coroutine on this manager, not on the pencil.
					StartCoroutine(weaponScript.ResetTrail());
				}
			}
			for (int i=0; i<rightHandList.Count; i++) {
				PencilWeaponScript weaponScript = rightHandList[i];
				if (weaponScript != null) {
					StartCoroutine(weaponScript.ResetTrail());
				}
			}
			for (int i=0; i<leftFootList.Count; i++) {
				PencilWeaponScript weaponScript = leftFootList[i];
				if (weaponScript != null) {
					StartCoroutine(weaponScript.ResetTrail());
				}
			}
			for (int i=0; i<rightFootList.Count; i++) {
				PencilWeaponScript weaponScript = rightFootList[i];
				if (weaponScript != null) {
					StartCoroutine(weaponScript.ResetTrail());
				}
			}
			for (int i=0; i<otherList.Count; i++) {
				PencilWeaponScript weaponScript = otherList[i];
				if (weaponScript != null) {
					StartCoroutine(weaponScript.ResetTrail());
				}
			}

			removeTrail = false;
			StartCoroutine(ClearTrails());
		}
	}

	IEnumerator ClearTrails() {
		// After 15 seconds each listed pencil's trail is made transparent, with null entries
		// skipped, and then every flag resets.
		yield return new WaitForSeconds(15f);

		for (int i=0; i<leftHandList.Count; i++) {
			PencilWeaponScript weaponScript = leftHandList[i];
			if (weaponScript != null) {
				weaponScript.ClearTrail();
			}
		}
		leftHandList.Clear ();

		for (int i=0; i<rightHandList.Count; i++) {
			PencilWeaponScript weaponScript = rightHandList[i];
			if (weaponScript != null) {
				weaponScript.ClearTrail();
			}
		}
		rightHandList.Clear ();

		for (int i=0; i<leftFootList.Count; i++) {
			PencilWeaponScript weaponScript = leftFootList[i];
			if (weaponScript != null) {
				weaponScript.ClearTrail();
			}
		}
		leftFootList.Clear ();

		for (int i=0; i<rightFootList.Count; i++) {
			PencilWeaponScript weaponScript = rightFootList[i];
			if (weaponScript != null) {
				weaponScript.ClearTrail();
			}
		}
		rightFootList.Clear ();

		for (int i=0; i<otherList.Count; i++) {
			PencilWeaponScript weaponScript = otherList[i];
			if (weaponScript != null) {
				weaponScript.ClearTrail();
			}
		}
		otherList.Clear ();
		
		leftHandHit = false;
		rightHandHit = false;
		leftFootHit = false;
		rightFootHit = false;
		removeTrail = true;
	}

	/// <summary>
	/// Called when a pencil is recycled. A limb keeps its hit until its last pencil is removed:
	/// with two pencils in the left hand, recycling one leaves leftHandHit true.
	/// </summary>
	public void RemoveBodyPart(BodyPartType bodypart, PencilWeaponScript pencilWeapon) {
		if (bodypart == BodyPartType.LeftHand) {
			leftHandList.Remove(pencilWeapon);
			if (leftHandList.Count == 0) {
				leftHandHit = false;
			}
		} else if (bodypart == BodyPartType.RightHand) {
			rightHandList.Remove(pencilWeapon);
			if (rightHandList.Count == 0) {
				rightHandHit = false;
			}
		} else if (bodypart == BodyPartType.LeftFoot) {
			leftFootList.Remove(pencilWeapon);
			if (leftFootList.Count == 0) {
				leftFootHit = false;
			}
		} else if (bodypart == BodyPartType.RightFoot) {
			rightFootList.Remove(pencilWeapon);
			if (rightFootList.Count == 0) {
				rightFootHit = false;
			}
		} else {
			otherList.Remove(pencilWeapon);
		}
	}
}
