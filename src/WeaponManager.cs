/*
 * Spawns a weapon for each touch that passes its rules (tap on release, auto-fire while dragging)
 * and launches it with a velocity taken from the touch. It applies cooldowns, caps how many
 * weapons are live at once and reuses pooled objects. Live weapons are kept in allActiveWeapons,
 * which each weapon's destroy delegate shrinks, and recycled objects return to recycleQueue
 * through RecycleObjectsHandler. After DeselectWeapon, the manager destroys itself once no weapons
 * are live. Customization is stored and pushed both to this object's sprites and to every live
 * weapon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour {
	public GameObject weaponPrefab;
	public WeaponID weaponID;
	/// <summary>
	/// Indexed by weaponLevel, which SetWeaponLevel sets to 0 or 1. A value below zero means no
	/// limit.
	/// </summary>
	public int[] maximumCount = new int[]{-1,-1};
	public bool maxCountPreventsCreation;
	public bool canAutoFire;
	public float minimumLaunchForce;
	public float[] coolDownClick = new float[2];
	public float[] coolDownAutoFire = new float[2];
	public float coolDownInitialAutoFire = 0.5f;
	public bool canSingleFire = true;
	public float launchForceMultiplier = 1.0f;
	public bool autoAim = false;
	public bool disablePlaySceneDragging = false;
	public bool forceTouchAction = false;
	public float torqueOnLaunchMin = 0.0f, torqueOnLaunchMax = 0.0f;
	public float disableDragOnCreateTime = 0.3f;
	
	public int weaponLevel {
		get; private set;
	}
	
	protected float coolDownTimer;
	protected float autoFireTimer;
	protected float WEAPON_MANAGER_DESTROY_TIME = 15.0f;
	protected float AUTO_AIM_THRESHOLD = 2.5f;
	protected bool isDestroyed;
	protected WeaponCustomizationID currentCustomization;
	protected WeaponCustomizationSprite[] weaponCustomizationSprites;
	protected Queue<RecycleObject> recycleQueue = new Queue<RecycleObject>();
	protected List<WeaponScript> allActiveWeapons = new List<WeaponScript>();
	
	// Use this for initialization
	protected virtual void Awake () {
		InitializeCustomization();
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		if(coolDownTimer > 0.0f) {
			// The cooldown drains faster with the fairy bonus: with a bonus of 2, a 1-second
			// cooldown ends after 0.5 seconds. The auto-fire delay below is not scaled.
			coolDownTimer -= Time.deltaTime * Singleton<FairyController>.instance.decreaseCooldownBonus;
		}

		if(autoFireTimer > 0.0f) {
			autoFireTimer -= Time.deltaTime;
		}
	}
	
	protected virtual void OnDestroy() {
		if(!isDestroyed) {
			isDestroyed = true;
			
			// Walks the list backwards so that entries removed while the loop runs do not cause
			// others to be skipped.
			for(int i = allActiveWeapons.Count-1; i >= 0; i--) {
				if(allActiveWeapons[i] != null) {
					allActiveWeapons[i].DestroyWeapon();
				}
			}
			
			while(recycleQueue.Count > 0) {
				RecycleObject recycleThis = recycleQueue.Dequeue();
				if(recycleThis != null) {
					Destroy(recycleThis.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Setting the flag on quit makes OnDestroy skip destroying the weapons and the pooled objects.
	/// </summary>
	protected virtual void OnApplicationQuit() {
		isDestroyed = true;
	}
	
	/// <summary>
	/// Any other level value leaves weaponLevel unchanged.
	/// </summary>
	public virtual void SetWeaponLevel(WeaponLevel level) {
		switch(level) {
		case WeaponLevel.Unlocked:
			weaponLevel = 0;
			break;
		case WeaponLevel.Upgraded:
			weaponLevel = 1;
			break;
		}
	}
	
	public virtual void SelectWeapon() {
		transform.position = GameConstants.POS_OFF_SCREEN;
	}
	
	public virtual void ReselectWeapon() {
		CancelInvoke("TryAndDestroyManager");
	}
	
	public virtual void DeselectWeapon() {
		// ReselectWeapon cancels this call, so only a weapon that stays deselected for 15 seconds
		// reaches TryAndDestroyManager.
		Invoke("TryAndDestroyManager", WEAPON_MANAGER_DESTROY_TIME);
	}
	
	protected virtual void TryAndDestroyManager() {
		if(allActiveWeapons.Count == 0) {
			Destroy(gameObject);
		} else {
			// While any weapon is still live, the check runs again every 15 seconds.
			Invoke("TryAndDestroyManager", WEAPON_MANAGER_DESTROY_TIME);
		}
	}
	
	public virtual void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position) {
		bool createItem = false;
		bool autoFireThisWeapon = false;
		
		if(touchType == TouchType.Began) {
			// A new touch starts the delay before auto-fire is allowed. Auto-fire shots do not
			// reset this timer, so after the delay their rate is limited by coolDownTimer.
			autoFireTimer = coolDownInitialAutoFire;
		} else if (touchType == TouchType.Moved) {
			if(canAutoFire && autoFireTimer <= 0.0f) {
				createItem = true;
				autoFireThisWeapon = true;
			}
		} else if (touchType == TouchType.Ended) {
			if(canSingleFire) {
				createItem = true;
			}
		}
		
		if(createItem && coolDownTimer <= 0.0f) {
			Vector3 launchDir = Singleton<TouchController>.instance.GetTouchVelocity(touchIndex);
			
			// A slow touch, with speed at or below 2.5, is aimed at the nearest boss instead:
			// about 60% of the time at its head, otherwise at its body.
			if(autoAim && launchDir.magnitude <= AUTO_AIM_THRESHOLD) {
				BossScript closestBoss = Singleton<BossController>.instance.GetClosestBoss(position);
				if(closestBoss != null) {
					if(Random.value < 0.6) {
						Vector3 aimDir = closestBoss.head.transform.position-position;
						launchDir = aimDir.normalized;
					} else {
						Vector3 aimDir = closestBoss.body.transform.position-position;
						launchDir = aimDir.normalized;
					}
				}
			}
			
			Quaternion lookRot = Quaternion.identity;
			if(autoAim) {
				// Zeroes the x and y components of the look rotation, leaving only its z and w
				// parts.
				lookRot = Quaternion.LookRotation(launchDir, Vector3.back);
				lookRot.x = 0.0f;
				lookRot.y = 0.0f;
			}
			
			WeaponScript weaponCreated = CreateWeapon(position, lookRot);
			
			if(weaponCreated != null) {
				// The cooldown starts only when a weapon was actually made. The tap and auto-fire
				// values come from separate per-level arrays.
				coolDownTimer = autoFireThisWeapon ? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];
				
				DraggableObject draggableObject = weaponCreated.GetComponentInChildren<DraggableObject>();
				if(draggableObject != null) {
					// Turns dragging off and back on after a delay, so the new weapon cannot be
					// grabbed right away.
					draggableObject.SetDraggable(false);
					draggableObject.SetDraggable(true, disableDragOnCreateTime);
				}
				
				Rigidbody weaponRigidbody = weaponCreated.GetComponent<Rigidbody>();
				if(weaponRigidbody != null) {
					Vector3 launchVec = launchDir*launchForceMultiplier;
					// Raises a launch that is too weak to the minimum speed. Example: direction
					// length 0.5 with multiplier 2 gives 1; with a minimum of 3 it becomes the
					// unit direction times 3.
					launchVec = launchVec.magnitude >= minimumLaunchForce ? launchVec : launchVec.normalized*minimumLaunchForce;
					weaponRigidbody.AddForce(launchVec, ForceMode.VelocityChange);
					if(torqueOnLaunchMax != 0.0f || torqueOnLaunchMin != 0.0f) {
						weaponRigidbody.AddTorque(0.0f, 0.0f, Random.Range(torqueOnLaunchMin, torqueOnLaunchMax), ForceMode.VelocityChange);
					}
				}
			}
		}
	}
	
	public virtual WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation) {
		// When the cap is reached, creation either fails with null or destroys the oldest live
		// weapon.
		if(maximumCount[weaponLevel] >= 0 && allActiveWeapons.Count >= maximumCount[weaponLevel]) {
			if(maxCountPreventsCreation) {
				return null;
			} else {
				// call destroy on the first weapon (to keep FIFO)
				if(allActiveWeapons[0] != null) {
					allActiveWeapons[0].DestroyWeapon();
				}
			}
		}
		
		GameObject weaponObject = null;
		WeaponScript weapon = null;
		
		// A pooled object is tried first. A pool entry that is null, or that returns no object,
		// falls through to a new instance.
		if(recycleQueue.Count > 0) {
			RecycleObject recycleThis = recycleQueue.Dequeue();
			if(recycleThis != null) {
				weaponObject = recycleThis.Get(spawnPos, rotation);
			}
		}
		
		if(weaponObject == null) {
			weaponObject = (GameObject) Instantiate(weaponPrefab, spawnPos, rotation);
			if(weaponObject != null) {
				RecycleObject recycle = weaponObject.GetComponent<RecycleObject>();
				if(recycle != null) {
					// New instances are tied to this manager's pool, so they can come back through
					// RecycleObjectsHandler.
					recycle.Init(RecycleObjectsHandler);
				}
			} else {
				Debug.LogError("Unable to instantiate <"+weaponPrefab+">");
			}
		}

		if(weaponObject != null) {
			weapon = weaponObject.GetComponent<WeaponScript>();
			if(weapon != null) {
				weapon.InitWeapon(weaponLevel);
				weapon.ApplyCustomization(currentCustomization);
				// Subscribes WeaponDestroyHandler so the weapon leaves allActiveWeapons when it is
				// destroyed. It is also registered with the global WeaponController.
				weapon.destroyWeaponDelegate += WeaponDestroyHandler;
				allActiveWeapons.Add(weapon);
				Singleton<WeaponController>.instance.RegisterWeapon(weaponObject);
			} else {
				Debug.LogError("Unable to find WeaponScript in <"+weaponObject+">");
			}
		}
		
		return weapon;
	}
	
	public virtual void WeaponDestroyHandler(WeaponScript weapon) {
		allActiveWeapons.Remove(weapon);
	}
	
	public virtual void RecycleObjectsHandler(RecycleObject recycleObj) {
		// With no queue, the returned object is destroyed instead of pooled.
		if(recycleQueue != null) {
			recycleQueue.Enqueue(recycleObj);
		} else {
			Destroy(recycleObj.gameObject);
		}
	}
	
	protected virtual void InitializeCustomization() {
		WeaponCustomizationSprite firstCustomizationSprite = GetComponent<WeaponCustomizationSprite>();
		// GetComponentsInChildren also searches this object. The branches below combine whatever
		// is found and put this object's own sprite last. The array stays null when none are
		// found.
		WeaponCustomizationSprite[] otherCustSprites = GetComponentsInChildren<WeaponCustomizationSprite>();
		
		if(firstCustomizationSprite == null && otherCustSprites != null && otherCustSprites.Length > 0) {
			weaponCustomizationSprites = otherCustSprites;
		} else if(firstCustomizationSprite != null && (otherCustSprites == null || otherCustSprites.Length <= 0)) {
			weaponCustomizationSprites = new WeaponCustomizationSprite[1];
			weaponCustomizationSprites[0] = firstCustomizationSprite;
		} else if (firstCustomizationSprite != null && otherCustSprites != null && otherCustSprites.Length > 0) {
			weaponCustomizationSprites = new WeaponCustomizationSprite[otherCustSprites.Length+1];
			for(int i = 0; i < otherCustSprites.Length; i++) {
				weaponCustomizationSprites[i] = otherCustSprites[i];
			}
			weaponCustomizationSprites[weaponCustomizationSprites.Length-1] = firstCustomizationSprite;
		}
	}
	
	public void ApplyCustomization(WeaponCustomizationID customizationID) {
		// Stored so that weapons created later get the same customization in CreateWeapon.
		currentCustomization = customizationID;
		
		if(weaponCustomizationSprites != null) {
			foreach(WeaponCustomizationSprite customizationSprite in weaponCustomizationSprites) {
				customizationSprite.SetCustomization(customizationID);
			}
		}
		
		foreach(WeaponScript weapon in allActiveWeapons) {
			weapon.ApplyCustomization(customizationID);
		}
	}
}
