/*
 * Package weapon that, on touching a boss body part while dragged, shows its open sprite and adds
 * one delivery objective, then ignores all collisions until recycled.
 */
using UnityEngine;

public class DeliveryDroneBoxWeaponScript : WeaponScript
{

	public GameObject openSprite;
	public bool canCollide = true;
	
	protected override void OnCollisionEnter(Collision collision)
	{	
		if(canCollide){
			if(collision.gameObject.tag == GameConstants.TAG_BODY_PART && isBeingDragged){
				OpenPacakge();
			}else{
				base.OnCollisionEnter(collision);
			}
		}
		
	}
	
	void OpenPacakge(){
		if(openSprite)
			openSprite.SetActive(true);
			
		canCollide = false;
		ObjectiveController.instance.TryAndAddProgress(ObjectiveID.objDeliverPackage, 1);
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
		// Vector3.left times a value in -200..200 kicks the part sideways in either direction.
		bodyPart.AddForce(Vector3.left*Random.Range(-200f,200f),ForceMode.VelocityChange);
		return base.AttackBoss(bodyPart, position);
	}

	protected override void OnRecycle(){
		canCollide = true;
		base.OnRecycle();
	}
	
}
