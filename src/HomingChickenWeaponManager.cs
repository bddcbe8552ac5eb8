using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fires homing chickens; keeping at least objectiveCount of them alive for objectiveTime seconds
/// counts toward an objective and drops eggs.
/// </summary>
public class HomingChickenWeaponManager : WeaponManager {

	public GameObject eggWeaponPrefab;
	private float objectiveTimer;
	private bool checkObjective;
	protected List<WeaponScript> eggActiveWeapons = new List<WeaponScript>();
	private float objectiveTime = 5;
	private float objectiveCount = 4;


	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position){
		
		bool fireWeapon = false;
		bool autoFired = false;
		switch(touchType) {
		case TouchType.Began:
			// A new touch restarts the delay before dragging can auto fire.
			autoFireTimer = coolDownInitialAutoFire;
			break;
			
		case TouchType.Moved:
			if(canAutoFire && autoFireTimer <= 0){
				fireWeapon = true;
				autoFired = true;
			}
		    break;
			
			
		case TouchType.Ended:
			if(canSingleFire){
				fireWeapon = true;
			}
			break;

		default:
			break;
		}
		
		if(fireWeapon && coolDownTimer <= 0f) {

			// Launch direction points from the closest boss head toward the touch, then is turned
			// by up to 20 degrees either way.
			Vector3 direction = position - Singleton<BossController>.instance.GetClosestBoss(position).head.transform.position;
			direction.z = 0;
			direction = Quaternion.AngleAxis(Random.Range(-20f, 20f), Vector3.forward) * direction;

			//Check to see if the initial direction is too small. If it is a
			// small value and affected by autoaim then the weapon will spin
			if(direction.sqrMagnitude < 4f){
				position += 1 * direction.normalized;
			}
			
			direction.Normalize();
			
			
			//Default doesnt rotate transform
			Quaternion rotation = Quaternion.identity;
			
			//But we check if we should turn to face the boss
			if(autoAim){
				rotation = Quaternion.LookRotation(direction, Vector3.back);
				rotation.x = 0f;
				rotation.y = 0f;
			}
			
			WeaponScript activeWeapon = CreateWeapon(position, rotation);

			
			if(activeWeapon != null){
				
				// Auto fire and taps use separate cooldown tables indexed by weapon level.
				coolDownTimer = autoFired ? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];
				
				DraggableObject draggable = activeWeapon.GetComponentInChildren<DraggableObject>();
				if(draggable != null) {
					// Dragging is switched off, then switched back on after
					// disableDragOnCreateTime so a new weapon is not grabbed by the firing touch.
					draggable.SetDraggable(false, 0f);
					draggable.SetDraggable(true, disableDragOnCreateTime);
				}
				
				
				Rigidbody rigidBody = activeWeapon.GetComponent<Rigidbody>();
				if(rigidBody != null) {
					Vector3 launchForce = direction * minimumLaunchForce;
					// VelocityChange ignores mass, so every projectile starts at the same speed.
					rigidBody.AddForce(launchForce, ForceMode.VelocityChange);
				}

			}
			
			
		}
		
	}

	public override WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation){
		WeaponScript newActiveWeapon = base.CreateWeapon(spawnPos, rotation);

		// Reaching the count starts the objective timer; creating a weapon never clears the flag.
		if(allActiveWeapons.Count >= objectiveCount){
			checkObjective = true;
		}
		return newActiveWeapon;
	}

	public override void WeaponDestroyHandler(WeaponScript weapon){
		base.WeaponDestroyHandler(weapon);

		// Losing any chicken restarts the timer, so the count must hold for the whole
		// objectiveTime.
		objectiveTimer = 0f;

		if(allActiveWeapons.Count >= objectiveCount){
			checkObjective = true;
		} else {
			checkObjective = false;
		}
	}

	protected override void Update(){
		if(checkObjective){
			objectiveTimer += Time.deltaTime;
			if(objectiveTimer >= objectiveTime){
				// The timer is reset inside, so the objective can repeat every objectiveTime
				// seconds while the count holds.
				CompleteObjective();
			}
			
		}
		
		//Run the base Update code, which decreases the autofire timer, and checks if the auto fire time is over
		base.Update();
	}

	//This function resets variables and then does the objective implementation
	private void CompleteObjective(){
		objectiveTimer = 0;
		Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objAvoidChicken, 1);
		
		//Destroy all the active weapons in the egglist		
		for(int i = eggActiveWeapons.Count -1; i >= 0; --i){
			if(eggActiveWeapons[i] != null){
				eggActiveWeapons[i].DestroyWeapon();
			}
		}

		//Spawn in the egg weapons
		foreach(WeaponScript chicken in allActiveWeapons){
			if(chicken != null){
				WeaponScript egg = CreateEggWeapon(chicken.gameObject.transform.position, Quaternion.identity);
				// The egg is not null-checked; CreateEggWeapon returns null when the prefab has no
				// WeaponScript.
				Rigidbody rig = egg.GetComponent<Rigidbody>();
				if(rig != null){
					rig.AddForce(500 * Vector3.down);
				}
			}
		}
		
	}

	public virtual WeaponScript CreateEggWeapon(Vector3 spawnPos, Quaternion rotation){
		
		GameObject newActiveWeaponObject = null;
		
		WeaponScript newWeapon = null;
		
		//Create the new weapon gameobject
		if(newActiveWeaponObject == null){
			
			//Spawn a game object weapon into the world.
			newActiveWeaponObject = GameObject.Instantiate(eggWeaponPrefab, spawnPos, rotation) as GameObject;
			
			//Make sure the weapon was successfully spawned in.
			if(newActiveWeaponObject != null){
				
				newWeapon = newActiveWeaponObject.GetComponent<WeaponScript>();
				if(newWeapon != null){
					
					newWeapon.InitWeapon(weaponLevel);
					newWeapon.ApplyCustomization(currentCustomization);
					// The handler keeps eggActiveWeapons free of destroyed eggs.
					newWeapon.destroyWeaponDelegate += EggWeaponDestroyHandler;
					eggActiveWeapons.Add(newWeapon);
					// Eggs are tracked in eggActiveWeapons, not allActiveWeapons, so they do not
					// count toward the chicken objective.
					Singleton<WeaponController>.instance.RegisterWeapon(newActiveWeaponObject);
				} else {
					
					Debug.LogError("Unable to find WeaponScript in <"+newActiveWeaponObject+">");
				}
			}	
		}
		
		
		
		return newWeapon;
	}

	public void EggWeaponDestroyHandler(WeaponScript weapon){
        eggActiveWeapons.Remove(weapon);
    }

	protected override void OnDestroy() {
		
		base.OnDestroy();

		// Counting down keeps indices valid while destroy handlers remove items.
		for(int i = eggActiveWeapons.Count-1; i>=0; --i) {
			if(eggActiveWeapons[i] != null) {
				eggActiveWeapons[i].DestroyWeapon();
			}
		}
		
		
		
	}
	
}
