/*
 * Drives a held weapon that plays an LWF animation while the player's finger is down. A touch
 * start aims the weapon at the closest boss and starts the animation, and moves keep it under the
 * finger. Lifting the finger only sets isStoppingAttack, and the animation-complete callback
 * either replays the animation or, once that flag is set, stops it and parks the weapon off
 * screen, so the current swing always finishes.
 */
using UnityEngine;

public class HeldLWFWeaponScript : LWFWeaponScript {

	protected bool isAttacking = false;
	protected bool isStoppingAttack = false;

	// These two bools control whether the held weapon will update its position and rotation each frame or not
	public bool updatePosition = true;
	public bool updateRotation = true;

	protected BossScript boss = null;

	/***********
	 SETUP
	 ***********/
	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position){
		base.TouchAction(touchedObject, touchIndex, touchType, position);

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

		// A second touch start during an attack is ignored, so the boss target and animation are
		// not restarted mid-swing.
		if (!isAttacking) {
			isAttacking = true;
			isStoppingAttack = false;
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
		isStoppingAttack = true;
	}

	protected virtual void UpdateWeaponPosition(Vector3 newPosition){
		
		// Z is fixed by layer: -0.5 puts the weapon in front of the boss and 0.1 behind it,
		// whatever z the touch had.
		newPosition.z = weaponInFrontOfBoss ? -0.5f : 0.1f; // -0.1 isnt front of boss
		transform.position = newPosition;
	}

	protected virtual void UpdateWeaponRotation(){
		
		if(boss != null){
			Vector3 targetDirection = boss.body.transform.position - transform.position;
			// Using Vector3.back as up and keeping only the z component leaves a pure spin in the
			// screen plane toward the boss body.
			Quaternion lookRotation = Quaternion.LookRotation(targetDirection, Vector3.back);
			lookRotation.x = 0f;
			lookRotation.y = 0f;
			transform.rotation = lookRotation;
			
			Vector3 newScale = transform.localScale;
			// The sprite is mirrored by the sign of x scale: a z angle of 270 keeps it positive,
			// while 90 makes it negative, so the weapon does not appear upside down when facing
			// the other way.
			newScale.x = lookRotation.eulerAngles.z > 180f ? Mathf.Abs(newScale.x) : Mathf.Abs(newScale.x) * -1;
			transform.localScale = newScale;
		}
	}

	protected virtual void StartAttack(){
		
		lwfSprite.PlayAnimation(WeaponAnimations.Default, LWFAnimationClipType.PlayOnce);
	}

	protected virtual void StopAttack(){
		lwfSprite.Stop();
		UpdateWeaponPosition(GameConstants.POS_OFF_SCREEN);
	}

	
	//called from the LWFSprite component
	protected override void AnimationCompleteHandler(string animation){
		
		// Both flags are cleared before StopAttack so the next touch start can begin a fresh
		// attack.
		if(isStoppingAttack){

			isStoppingAttack = false;
			isAttacking = false;
			StopAttack();

		} 
		else{
			StartAttack();
		}


	}
}
