/*
 * Gives a held weapon the basic touch handling: it appears under the finger, turns toward the
 * closest boss and follows the finger until release. A touch start locks onto the closest boss,
 * positions and rotates the weapon, then calls StartAttack; moves repeat the position and rotation
 * updates when those are enabled; release moves it off screen at once and calls StopAttack.
 * StartAttack and StopAttack are empty hooks for subclasses.
 */
using UnityEngine;

public class HeldWeaponScript : WeaponScript {

	protected bool isAttacking = false;

	protected bool isStoppingAttack = false;

	// These two bools control whether the held weapon will update its position and rotation each frame or not
	public bool updatePosition = true;
	public bool updateRotation = true;
	
	protected BossScript boss = null;

	/***
	 SETUP
	 ***/
	
	public virtual void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position){
		switch (touchType) {
			
		case TouchType.Began:
			OnTouchBegan(touchedObject, touchIndex, position);
			break;
		case TouchType.Moved:
			OnTouchMoved(touchedObject, touchIndex, position);
			break;
		case TouchType.Ended:
			OnTouchEnded(touchedObject, touchIndex, position);
			break;
		}
	}
	
	protected virtual void OnTouchBegan(TouchableObject touchedObject, int touchIndex, Vector3 position){
		// While an attack is active, further touch starts do not change the target boss.
		if (!isAttacking) {
			isAttacking = true;
			boss = Singleton<BossController>.instance.GetClosestBoss(position);
			UpdateWeaponPosition(position);
			UpdateWeaponRotation ();
			StartAttack();
			
		}
	}
	
	protected virtual void OnTouchMoved(TouchableObject touchedObject, int touchIndex, Vector3 position){
		
		if(updatePosition){
			UpdateWeaponPosition(position);
		}
		if(updateRotation){
			UpdateWeaponRotation();
		}
		
	}
	
	protected virtual void OnTouchEnded(TouchableObject touchedObject, int touchIndex, Vector3 position){
		
		// Unlike a delayed stop, release takes effect immediately: the weapon is moved off screen
		// and isAttacking is cleared before the StopAttack hook runs.
		transform.position = GameConstants.POS_OFF_SCREEN;
		isAttacking = false;
		StopAttack();

	}
	
	protected virtual void UpdateWeaponPosition(Vector3 newPosition){
		
		if(transform != null){
			// -0.5 places the weapon in front of the boss and 0.1 behind it; the touch's own z is
			// discarded.
			newPosition.z = weaponInFrontOfBoss ? -0.5f : 0.1f; // -0.1 isnt front of boss
			transform.position = newPosition;
		}
		
	}
	
	protected virtual void UpdateWeaponRotation(){
		
		if(boss != null){
			Vector3 targetDirection = boss.body.transform.position - transform.position;
			Quaternion lookRotation = Quaternion.LookRotation(targetDirection, Vector3.back);
			lookRotation.x = 0f;
			lookRotation.y = 0f;
			transform.rotation = lookRotation;
			
			Vector3 newScale = transform.localScale;
			// With z above 180 degrees the x scale is made positive, otherwise negative, mirroring
			// the sprite to match its facing.
			newScale.x = lookRotation.eulerAngles.z > 180f ? Mathf.Abs(newScale.x) : Mathf.Abs(newScale.x) * -1;
			transform.localScale = newScale;
		}
	}

	protected virtual void StartAttack(){
		
	}

	protected virtual void StopAttack(){
		
	}
}
