/*
 * Places C4 bombs on touch and detonates all of them when its on-screen controller button is
 * pressed. TouchAction adds each new bomb to a list. A bomb that lands on a body part is parented
 * to it, and one that lands on a water balloon is attached to the balloon. StartExplosionSequence
 * turns on every light and then explodes the bombs one by one. isExploding blocks new placements
 * and a second detonation until the sequence finishes, and the list is then cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C4WeaponManagerScript : WeaponManager {
	
	public GameObject c4Controller;
	public tk2dUIItem c4ControllerButton;
	List<C4BombWeaponScript> c4WeaponList;
	
	public float controllerXOffset = -2;
	
	bool isExploding;
	
	bool isSelected;

	protected override void Awake() {
		base.Awake();
		c4WeaponList = new List<C4BombWeaponScript>();
		c4ControllerButton.OnClick += C4ControllerButtonPressed;
		isExploding = false;
	}
	
	protected virtual void Start(){
		ShowController();
	}
	
	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType , Vector3 position) {
		if(touchType == TouchType.Began){
			// A new bomb is refused while the cooldown is running or a detonation is under way.
			if(coolDownTimer > 0)
				return;
			if(isExploding){
					return;
			}
			
			coolDownTimer = coolDownClick[weaponLevel];
			WeaponScript newWeapon = CreateWeapon(position, Quaternion.Euler(0,0,Random.Range(0,360)) );
			if(newWeapon != null ){
				C4BombWeaponScript c4Weapon = newWeapon.GetComponent<C4BombWeaponScript>();
				
				if(c4Weapon != null){
					c4WeaponList.Add(c4Weapon);
					
					if(touchedObject != null){
						if(touchedObject.gameObject.tag == GameConstants.TAG_BODY_PART){
							c4Weapon.transform.SetParent(touchedObject.transform);
							c4Weapon.transform.localScale = new Vector3(0.5f,0.5f, 1);
						}
						else{
							WaterBalloonWeaponScript balloon = touchedObject.GetComponentInParent<WaterBalloonWeaponScript>();
							if(balloon != null){
								// The balloon is told not to destroy itself on its own explosion,
								// because the attached bomb later triggers that blast.
								balloon.destroyOnExplosion = false;
								c4Weapon.transform.SetParent(touchedObject.transform);
								c4Weapon.transform.localScale = new Vector3(0.5f,0.5f, 1);
								c4Weapon.transform.localPosition = new Vector3(0, 0, -0.01f);
								c4Weapon.AttachedToBalloon();
							}
						}
					}
				}
				else{
					Destroy(newWeapon);
				}
				
			}
		}
	}

	void C4ControllerButtonPressed(){
		if(c4WeaponList.Count > 0 && !isExploding){
			StartCoroutine(StartExplosionSequence());
		}
	}
	
	
	IEnumerator StartExplosionSequence(){
		// The controller is moved off screen during detonation only when this weapon is not
		// selected.
		if(!isSelected)
			HideController();
		// The count is taken once, before the loops, so the list size is fixed for the whole
		// sequence.
		int numBombs = c4WeaponList.Count;
		isExploding = true;
		
		if(numBombs > 0){
			for(int i = 0; i < numBombs; i ++){
				if(c4WeaponList[i] != null){
					c4WeaponList[i].TurnOnC4Light();
				}
			}
						
			for (int i = 0; i < numBombs; i++) {
				// Inactive or destroyed bombs are skipped, and so are their waits.
				if(c4WeaponList[i] != null && c4WeaponList[i].gameObject.activeSelf){
					c4WeaponList[i].Explode();
					if(numBombs - 1 != 1)
						yield return new WaitForSeconds(0.5f);
				}
			}

			c4WeaponList.Clear();
		}
		isExploding = false;
	}
	
	void ShowController(){
		Camera hudCam = HUD.instance.hudCamera;
		float halfCameraHeight = hudCam.orthographicSize;  
		float halfCameraWidth = hudCam.aspect * halfCameraHeight;
		// Anchored at the HUD camera's bottom-right corner: with orthographicSize 5 and aspect
		// 1.6, halfWidth is 8, so x = camera x + 8 − 2 − 2 = camera x + 4 and y = camera y − 5.
		Vector3 controllerPosition = hudCam.transform.position + new Vector3(halfCameraWidth + controllerXOffset,  -halfCameraHeight, 0);
		controllerPosition.z = 5;
		c4Controller.transform.position = controllerPosition + Vector3.left*2;
	}
	
	void HideController(){
		// Moving the controller far off screen hides it without disabling it.
		c4Controller.transform.position = new Vector3(-50, -50, 0);
	}
	
	public override void SelectWeapon() {
		isSelected = true;
		ShowController();
		base.SelectWeapon();
	}

	public override void DeselectWeapon() {
		isSelected = false;
		// The controller stays visible after deselection while bombs are still placed, so they can
		// still be detonated.
		if(c4WeaponList.Count <= 0)
			HideController();
		base.DeselectWeapon();
	}
	
	public override void ReselectWeapon() {
		isSelected = true;
		ShowController();
		base.ReselectWeapon();
	}
}
