/*
 * Main cloud sword that can be dragged after landing. While held, it launches one random small
 * sword from smallSwords every swordLaunchInterval[weaponLevel] seconds. The first drag frees it
 * from the ground joint, and a repeating check destroys it if it strays too far.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudSwordWeaponScript : MeleeWeaponScript
{
	public CapsuleCollider wallCollider;
	public List<CloudSwordSmallScript> smallSwords;
	public float[] swordLaunchInterval;
	
	private float currentCoolDownTime;
	private CloudSwordStickScript csss;
	private bool firstPickUp = true;
	
	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);
		
		csss = GetComponentInChildren<CloudSwordStickScript>();
		
		if (dragger != null && dragger.draggedObject != null)
		{
			draggedRigidbody = dragger.draggedObject.GetComponent<Rigidbody>();
		}
		
		CancelInvoke("CheckWeaponPosition");
		InvokeRepeating("CheckWeaponPosition", 3f, 1f);
	}
	
	protected override void CheckWeaponPosition() {
		// A sqrMagnitude over 1000 means more than about 31.6 units from the world origin. The
		// check runs every second, starting 3 seconds after InitWeapon.
		if (transform.position.sqrMagnitude > 1000f) {
			DestroyWeapon();
		}
	}
	
	public void MakeDraggable(){
		AudioController.instance.PlayWeaponSound(SoundEnum.CloudSwordHitGround, null, 1f);
		dragger.SetDraggable(true);
	}
	
	protected override void OnDragBegan() {
		base.OnDragBegan ();
		currentCoolDownTime = swordLaunchInterval[weaponLevel];
		if (firstPickUp && csss != null){
			AudioController.instance.PlayWeaponSound(SoundEnum.CloudSwordPickup, gameObject, 1f);
			firstPickUp = false;
			csss.ReleaseJoint();
			GetComponent<CapsuleCollider>().isTrigger = false;
		}
	}
	
	protected override void OnDragMove() {
		float d = Time.deltaTime;
		currentCoolDownTime -= d;
		
		
		// do correction
		if (draggedRigidbody != null) {
			draggedRigidbody.rotation = Quaternion.Lerp(draggedRigidbody.rotation, Quaternion.identity, d * correctionSpeed);
		}
		
		if (currentCoolDownTime <= 0)
		{
			// Adding the interval instead of resetting keeps the overshoot: with a 0.5 s interval
			// and -0.1 left, the next launch comes 0.4 s later. A launched sword leaves the list
			// until LockIn adds it back.
			currentCoolDownTime += swordLaunchInterval[weaponLevel];
			//Fire small sword
			if (smallSwords.Count > 0){
				int swordIndex = Random.Range(0, smallSwords.Count);
				smallSwords[swordIndex].Launch();
				smallSwords.RemoveAt(swordIndex);
			}
			
		}
	}
}
