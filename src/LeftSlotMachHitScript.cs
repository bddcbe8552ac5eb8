/*
 * Passes weapon detonations to the slot machine as damage for the weapon's current level; the
 * empty overrides keep the base handlers from running.
 */
using UnityEngine;

public class LeftSlotMachHitScript : DetonatableObject {

	LeftSlotMachScript slot;
	
	protected override void Awake() {
	}
	
	void Start () {
		slot = GetComponent<LeftSlotMachScript>();
	}
	
	protected override void RecycleHandler(RecycleObject recycleObj) {
	}
	
	public override void Detonate(WeaponScript detonater) {
		slot.GotHit(detonater.damage[detonater.weaponLevel]);
	}

	protected override void DetonateNow() {

	}
}
