using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// Weapon script.
/// </summary>
public class WeaponScript : MonoBehaviour {

	public WeaponID weaponID;
	public WoundID woundID;
	public BossActionStateID actionStateID;

	//Note: The first element of 2-element arrays are for level 0 of the weapon
	// and the second element is for level 1 of the weapon.
	/// <summary>
	/// The coins per hit. The first/second elements are for weapon level 0/1
	/// </summary>
	public float[] coinsPerHit = {1f, 1.5f};
	/// <summary>
	/// The damage. The first/second elements are for weapon level 0/1
	/// </summary>
	public float[] damage = {1f, 1f};
	/// <summary>
	/// The chance of a body part being severed when being hit by this weapon.
	/// </summary>
	public float severLimbChance;
	/// <summary>
	/// Whether the weapon is in front of the boss or not.
	/// </summary>
	public bool weaponInFrontOfBoss = true;
	/// <summary>
	/// The collision velocity to trigger an effect when this weapon collides with a boss.
	/// </summary>
	public float collisionBossVelocity = 20f;
	/// <summary>
	/// The squared velocity corresponding to collisionBossVelocity.
	/// </summary>
	protected float collisionBossVelocitySqr;
	/// <summary>
	/// The collision velocity to trigger an effect when this weapon collides with a wall.
	/// </summary>
	public float collisionWallVelocity = 2f;
	/// <summary>
	/// The velocity squared corresponding to collisionWallVelocity.
	/// </summary>
	protected float collisionWallVelocitySqr;
	/// <summary>
	/// The collision velocity to trigger an effect when this weapon collides with an "other" (i.e. - not wall) collider.
	/// </summary>
	public float collisionOtherVelocity = 2f;
	/// <summary>
	/// The squared velocity corresponding to collisionOtherVelocity.
	/// </summary>
	protected float collisionOtherVelocitySqr;
	/// <summary>
	/// The cooldown for collisions with boss body parts.
	/// </summary>
	public float collisionBossCooldown = 0.1f;
	/// <summary>
	/// The cooldown for collisions with walls.
	/// </summary>
	public float collisionWallCooldown = 0.1f;
	/// <summary>
	/// The cooldown for collisions with "other" (i.e. - not wall) colliders.
	/// </summary>
	public float collisionOtherCooldown = 0.1f;
	/// <summary>
	/// The time when this weapon can collide with a wall again
	/// </summary>
	protected float canCollideWallTime;
	/// <summary>
	/// The can collide other time.
	/// </summary>
	protected float canCollideOtherTime;
	/// <summary>
	/// The last boss attack times, per owner player.
	/// </summary>
	protected Dictionary<string, float> lastAttackBossTimes = new Dictionary<string, float>();
	/// <summary>
	/// Whether the explosion damages the boss or not.
	/// </summary>
	public bool explosionDamagesBoss;
	/// <summary>
	/// Whether the explosion detonates other detonatable objects or not.
	/// </summary>
	public bool canDetonateOtherObject;
	/// <summary>
	/// The explosion particle prefab when this weapon explodes on the boss
	/// </summary>
	public GameObject[] explosionPSOnBossPrefab;
	/// <summary>
	/// The explosion particle prefab when this weapon explodes on a wall
	/// </summary>
	public GameObject[] explosionPSOnWallPrefab;
	/// <summary>
	/// Whether the explosion effect (particles and sound) is in front of the boss or not.
	/// </summary>
	public bool explosionPSInFrontOfBoss = true;
	/// <summary>
	/// The force of the explosion to the rigidbodies within the radius of the explosion
	/// </summary>
	public float explosionForce;
	/// <summary>
	/// The torque of the explosion to the rigidbodies within the radius of the explosion
	/// </summary>
	public float explosionTorque;
	/// <summary>
	/// The radius of an explosion
	/// </summary>
	public float explosionRadius = 2f;
	/// <summary>
	/// The upward power of an explosion
	/// </summary>
	public float explosionUpwardMult = 1f;
	/// <summary>
	/// The force mode of the explosion when it is applied to the rigidbody
	/// </summary>
	public ForceMode explosionForceMode;
	/// <summary>
	/// The cooldown of an explosion.
	/// </summary>
	protected float explosionCooldown = 0.1f;
	/// <summary>
	/// The last explosion time.
	/// </summary>
	protected float lastExplosionTime;
	/// <summary>
	/// The alternate image sprite.
	/// </summary>
	public tk2dSprite alternateImageSprite;
	/// <summary>
	/// The alternate customization sprite.
	/// </summary>
	public tk2dSprite alternateCustomizationSprite;
	/// <summary>
	/// If this is true, the alternate image will only be shown when the weapon
	/// has been upgraded once.
	/// </summary>
	public bool alternateImageUpgradedOnly;
	/// <summary>
	/// The names of the alternate images.
	/// </summary>
	public string[] alternateImageNames;
	/// <summary>
	/// The names of the alternate customization sprites.
	/// </summary>
	public string[] alternateCustomizationNames;
	/// <summary>
	/// The chance to spawn this weapon with its alternate image.
	/// </summary>
	public float[] alternateImagePercentage;
	/// <summary>
	/// The additional multiplier to the damage and coins that THIS alternate
	/// image gives when hitting the boss. NOTE: This multiplier is stackable
	/// with the damage and coins weapons multiplier.
	/// </summary>
	public float[] alternateImageMultiplier;
	/// <summary>
	/// The index of the alternate image. The -1 index means that the weapon
	/// is showing the original image instead of any alternate image.
	/// </summary>
	protected int alternateImageIndex = -1;
	/// <summary>
	/// The original image sprite ID.
	/// </summary>
	protected int originalImageIndex;
	/// <summary>
	/// The remain prefabs spawned when this weapon severs a bodypart
	/// </summary>
	public GameObject[] remainPrefabs;

	/// <summary>
	/// Gets the weapon level.
	/// </summary>
	/// <value>The weapon level.</value>
	public int weaponLevel {get; private set;}
	/// <summary>
	/// The destroy weapon delegate. This is sent when this weapon is destroyed or recycled.
	/// </summary>
	public Action<WeaponScript> destroyWeaponDelegate;
	/// <summary>
	/// The auto destroy time. If this is greater than 0, it will call DestroyWeapon after
	/// this much amount.
	/// </summary>
	public float autoDestroyTime = 30f;
	/// <summary>
	/// Whether this weapon is always destroyed by explosion or not.
	/// </summary>
	public bool destroyOnExplosion;
	/// <summary>
	/// Whether this weapon resets or stops the destroy timer on tap.
	/// </summary>
	public bool resetDestroyTimerOnTap;
	/// <summary>
	/// Whether this weapon is being dragged or not.
	/// </summary>
	protected bool isBeingDragged;
	/// <summary>
	/// The weapon destroy particle prefab.
	/// </summary>
	public GameObject destroyPSPrefab;
	/// <summary>
	/// The weapon destroy sounds.
	/// </summary>
	public AudioClip[] destroySounds;
	/// <summary>
	/// Whether this weapon is destroyed or not.
	/// </summary>
	protected bool isDestroyed;
	/// <summary>
	/// The weapon creation sounds.
	/// </summary>
	public AudioClip[] creationSounds;
	/// <summary>
	/// The weapon collide wall sounds.
	/// </summary>
	public AudioClip[] collideWallSounds;
	/// <summary>
	/// The weapon collide boss sounds.
	/// </summary>
	public AudioClip[] collideBossSounds;
	/// <summary>
	/// The weapon explosion sounds.
	/// </summary>
	public AudioClip[] explosionSounds;

	/// <summary>
	/// The weapon collider.
	/// </summary>
	protected Collider collider;
	/// <summary>
	/// The weapon draggable object component.
	/// </summary>
	protected DraggableObject dragger;
	/// <summary>
	/// The current weapon customization.
	/// </summary>
	protected WeaponCustomizationID currentCustomization;
	/// <summary>
	/// The weapon customization sprites.
	/// </summary>
	protected WeaponCustomizationSprite[] weaponCustomizationSprites;

	/// <summary>
	/// Gets this weapon's reference
	/// </summary>
	protected virtual void Awake() {
		collider = GetComponent<Collider>();
	}

	/// <summary>
	/// Inits the weapon.
	/// </summary>
	/// <param name="weaponLevel">Weapon level.</param>
	public virtual void InitWeapon(int weaponLevel) {

		InitializeCustomization();

		isDestroyed = false;
		destroyWeaponDelegate = null;
		lastAttackBossTimes = new Dictionary<string, float>();
		canCollideWallTime = 0;
		lastExplosionTime = 0;
		isBeingDragged = false;
		dragger = GetComponentInChildren<DraggableObject>();

		Vector3 newPosition = transform.position;
		newPosition.z = (weaponInFrontOfBoss) ? -0.5f : 0.1f;
		transform.position = newPosition;

		this.weaponLevel = weaponLevel;

		collisionBossVelocitySqr = Mathf.Pow(collisionBossVelocity, 2);
		collisionWallVelocitySqr = Mathf.Pow(collisionWallVelocity, 2);
		collisionOtherVelocitySqr = Mathf.Pow(collisionOtherVelocity, 2);

		SetAlternateImage();

		AudioController.instance.PlayWeaponSound(creationSounds, transform.position);

		if (autoDestroyTime > 0) {
			Invoke("DestroyWeapon", autoDestroyTime);
		}
	}

	/// <summary>
	/// Executes the effect on drag.
	/// </summary>
	protected virtual void Update() {
		if (dragger != null) {
			if (dragger.isBeingDragged) {
				if (!isBeingDragged) {
					OnDragBegan();
				} else {
					OnDragMove();
				}
			} else if (isBeingDragged) {
				OnDragEnded ();
			}
		}
	}

	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	protected virtual void OnCollisionEnter(Collision collision) {

		// Hits are routed by tag. Each branch needs the matching squared speed threshold and at
		// least one contact point, because contacts[0] gives the hit position.
		if (collision.gameObject.tag == GameConstants.TAG_BODY_PART) {

			// The comparison is on squared magnitudes, so no square root is taken. With the
			// default boss velocity of 20, the threshold is 400.
			if (collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr && collision.contacts.Length > 0) {
				BodyPart bodyPart = collision.collider.GetComponent<BodyPart>();
				AttackBoss(bodyPart, collision.contacts[0].point);
			}

		} else if (collision.gameObject.tag == GameConstants.TAG_WALL) {

			if (collision.relativeVelocity.sqrMagnitude >= collisionWallVelocitySqr && collision.contacts.Length > 0) {
				CollideWall(collision.collider, collision.contacts[0].point);
			}

		} else if (collision.relativeVelocity.sqrMagnitude >= collisionOtherVelocitySqr && collision.contacts.Length > 0) {
			CollideOther(collision.collider, collision.contacts[0].point);
		}
	}

	/// <summary>
	/// Attacks the specified boss.
	/// </summary>
	/// <param name="bodyPart">The boss's body part.</param>
	/// <param name="position">The position of the hit.</param>
	protected virtual bool AttackBoss(BodyPart bodyPart, Vector3 position) {

		// The cooldown is keyed by the boss owner's player ID, not by the body part. So hitting
		// two parts of the same boss within collisionBossCooldown counts as only one attack.
		string playerID = bodyPart.bossScript.ownerPlayerID;

		// If the body part is in cooldown, return
		if (lastAttackBossTimes.ContainsKey(playerID) && lastAttackBossTimes[playerID] + collisionBossCooldown > Time.time) {
			return false;
		} else {
			// The timestamp is stored before damage is dealt. AttackBoss can be re-entered through
			// DoExplosion when explosionDamagesBoss is set, and those nested calls then fall
			// inside the cooldown and return early.
			lastAttackBossTimes[playerID] = Time.time;
		}

		// Otherwise, attack the boss
		SendBossDamage(bodyPart, 1f, 1f, actionStateID);

		if (Random.value < severLimbChance) {
			bodyPart.SeverBodyPart();
		}

		GameObject explosionPS = null; 

		// Shield body parts get no boss explosion particles. The explosion force, sound and
		// remains still apply to them.
		if (bodyPart.GetType() != typeof(BodyPartShield)) {
			explosionPS = (explosionPSOnBossPrefab != null && explosionPSOnBossPrefab.Length > 0) ? explosionPSOnBossPrefab[Random.Range (0, explosionPSOnBossPrefab.Length)] : null; 
		} 

		// DoExplosion has its own cooldown and may destroy this weapon when destroyOnExplosion is
		// set. Any steps after this call can therefore run on a weapon that has already been
		// recycled or destroyed.
		DoExplosion(explosionPS, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, position, explosionDamagesBoss, explosionForceMode);

		if (remainPrefabs != null && remainPrefabs.Length > 0) {
			CreateRemains(bodyPart, position, remainPrefabs[Random.Range(0, remainPrefabs.Length)]);
		}

		AudioController.instance.PlayWeaponSound(collideBossSounds, transform.position);

		return true;
	}
	/// <summary>
	/// Collides the wall.
	/// </summary>
	/// <param name="wall">Wall.</param>
	/// <param name="position">Position.</param>
	protected virtual bool CollideWall(Collider wall, Vector3 position) {

		// canCollideWallTime stores the absolute time at which the next wall hit is allowed, not
		// the time of the last hit.
		if (canCollideWallTime > Time.time) {
			// Weapon is on cooldown, return
			return false;
		}

		// Reset the cooldown
		canCollideWallTime = Time.time + collisionWallCooldown;

		GameObject explosionPS = (explosionPSOnWallPrefab.Length <= 0) ? null : explosionPSOnWallPrefab[Random.Range (0, explosionPSOnWallPrefab.Length)];

		DoExplosion(explosionPS, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, position, explosionDamagesBoss, explosionForceMode);

		AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position);

		return true;
	}

	/// <summary>
	/// Collides the other.
	/// </summary>
	/// <param name="collider">Collider.</param>
	/// <param name="position">Position.</param>
	protected virtual bool CollideOther(Collider collider, Vector3 position) {

		if (canCollideOtherTime > Time.time) {
			// Weapon is on cooldown.
			return false;
		}

		// Reset the cooldown.
		canCollideOtherTime = Time.time + collisionOtherCooldown;

		// Collisions with "other" colliders reuse the wall particle prefabs and the wall sounds.
		// Only the cooldown is tracked separately.
		GameObject explosionPS = (explosionPSOnWallPrefab.Length <= 0) ? null : explosionPSOnWallPrefab[Random.Range(0, explosionPSOnWallPrefab.Length)];

		DoExplosion(explosionPS, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, position, explosionDamagesBoss, explosionForceMode);

		AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position);

		return true;
	}

	/// <summary>
	/// Sends the boss damage.
	/// </summary>
	/// <param name="bodyPart">Body part.</param>
	/// <param name="actionState">The boss action state id.</param>
	protected virtual void SendBossDamage(BodyPart bodyPart, float coinMultiplier = 1f, float damageMultiplier = 1f, BossActionStateID actionState = BossActionStateID.Ouch) {
		if (bodyPart != null && bodyPart.bossScript != null) {

			// weaponLevel indexes the two-element arrays directly, so it must be 0 or 1 unless the
			// arrays are made longer.
			float modifiedDamage = damage[weaponLevel] * damageMultiplier;
			float modifiedCoins = coinsPerHit[weaponLevel] * coinMultiplier;

			// If there is an alternate image, then we will apply the additional multiplier to the
			// modified damage and modified coins 
			if (alternateImageIndex != -1) {
				// The alternate image multiplier stacks on top of the caller's multipliers. For
				// example, damage 1 × damageMultiplier 2 × alternate multiplier 1.5 gives 3.
				modifiedDamage *= alternateImageMultiplier[alternateImageIndex];
				modifiedCoins *= alternateImageMultiplier[alternateImageIndex];
			}

			// A frenzy multiplier of 0 means no frenzy. The chance of a frenzy grows with damage:
			// damage 20 gives a 10% chance, and damage of 200 or more always triggers one.
			float frenzyMultiplier = 0f;

			if (Random.value < modifiedDamage / 200) {
				frenzyMultiplier = Random.Range(2f, 10f);
			}

			bodyPart.bossScript.AttackBoss(modifiedDamage,
								modifiedCoins,
								woundID,
								weaponID,
								bodyPart,
								frenzyMultiplier,
				                		actionState);
		}
	}

	/// <summary>
	/// Explodes this weapon.
	/// </summary>
	public virtual GameObject DoExplosion() {
		GameObject explosionPS = null;
		if (explosionPSOnWallPrefab != null && explosionPSOnWallPrefab.Length > 0) {
			explosionPS = explosionPSOnWallPrefab[Random.Range(0, explosionPSOnWallPrefab.Length)];
		}
		return DoExplosion(explosionPS, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position, explosionDamagesBoss, explosionForceMode);
	}

	/// <summary>
	/// The shared explosion routine. It is rate-limited by explosionCooldown, so at most one
	/// explosion happens per 0.1s by default. It spawns particles and sound, pushes bodies,
	/// optionally damages the boss and detonates other objects, and destroys the weapon when
	/// destroyOnExplosion is set.
	/// </summary>
	public virtual GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode = ForceMode.Force) {

		GameObject spawnedExplosionPS = null;

		// When on cooldown this returns null before any effect, force or self-destroy happens.
		// Callers must treat null as a possible result even when they passed a prefab.
		if (lastExplosionTime + explosionCooldown > Time.time) {
			return spawnedExplosionPS;
		} else {
			lastExplosionTime = Time.time;
		}

		if (iExplosionPrefab != null) {
			Vector3 explosionPSPosition = iPosition;
			// A particle z of -1 draws the particles in front of the boss. Otherwise they keep the
			// hit position's z.
			explosionPSPosition.z = (explosionPSInFrontOfBoss) ? -1f : explosionPSPosition.z;
			spawnedExplosionPS = (GameObject) StageController.instance.CreateManagedPS(iExplosionPrefab, explosionPSPosition, Quaternion.identity);
		}

		AudioController.instance.PlayWeaponSound(explosionSounds, iPosition);

		// The physics query is skipped entirely when the explosion would have no physical or
		// gameplay effect.
		if (iForce > 0 || iTorque > 0 || damagesBoss || canDetonateOtherObject) {

			Vector3 explosionRBPosition = iPosition;
			// The overlap sphere is centred on the z = 0 plane regardless of the visual z offset.
			// This keeps the radius test in the plane of the physics bodies.
			explosionRBPosition.z = 0;
			// Get GameObjects within the explosion's radius
			Collider[] withinRadius = Physics.OverlapSphere(explosionRBPosition,
			                                               iRadius,
			                                               GameConstants.MASK_NO_EXPLOSION);

			// Go through all GameObjects and apply the forces and torques
			for (int i = 0; i < withinRadius.Length; i++) {

				// Apply torque
				Rigidbody cRigidbody = withinRadius[i].GetComponent<Rigidbody>();
				if (cRigidbody != null) {
					cRigidbody.AddTorque(0f,0f, iTorque);
					cRigidbody.AddExplosionForce(iForce, explosionRBPosition, iRadius, iUpwardMult, iForceMode);
				}

				// Update the health bar if the other collider is a body part
				if (damagesBoss && withinRadius[i].tag == GameConstants.TAG_BODY_PART) {
					BodyPart bodyPart = withinRadius[i].GetComponent<BodyPart>();
					// This nested AttackBoss call is subject to the per-owner cooldown that the
					// direct hit has just set. In practice it adds damage only for bosses owned by
					// other players.
					AttackBoss(bodyPart, bodyPart.transform.position);
				}

				// Detonate the other object if able
				if (canDetonateOtherObject) {
					DetonatableObject existingDetonatable = withinRadius[i].GetComponent<DetonatableObject>();
					if (existingDetonatable != null) {
						existingDetonatable.Detonate(this);
					}
				}
			}
		}

		// The weapon is destroyed only after the explosion has fully run. DestroyWeapon guards
		// against running twice.
		if (destroyOnExplosion) {
			DestroyWeapon();
		}

		return spawnedExplosionPS;
	}

	/// <summary>
	/// The prefab used for the remains after this weapon cuts a bodypart
	/// </summary>
	/// <param name="remainPrefab">Remain prefab.</param>
	protected virtual GameObject CreateRemains(BodyPart bodyPart, Vector3 position, GameObject remainPrefab) {
		if (remainPrefab == null || bodyPart == null) {
			return null;
		} else {

			float randomScale = UnityEngine.Random.Range(0.8f, 1f);
			Vector3 randomScale3 = new Vector3(randomScale, randomScale, randomScale);
			Quaternion rotation = Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(0.0f, 360.0f));
			Vector3 startPosition = position;
			
			Collider bodyPartCollider = bodyPart.GetComponent<Collider>();
			
			// Get the closest point to the body part
			if (bodyPartCollider != null) {
				Bounds colliderBounds = bodyPartCollider.bounds;
				Vector3 closestPoint = colliderBounds.ClosestPoint(position);
				Vector3 bodyPartPosition = bodyPart.transform.position;
				
				// Get halfway between point of collision and body part position then add some semi-random floats
				float closestPointX = (bodyPartPosition.x + closestPoint.x) / UnityEngine.Random.Range(1.7f, 2.2f);
				float closestPointY = (bodyPartPosition.y + closestPoint.y) / UnityEngine.Random.Range(1.7f, 2.2f);
				
				startPosition = new Vector3(closestPointX, closestPointY, closestPoint.z);
				
			}

			// Remains sit 0.05 in front of the body part so they draw over it.
			startPosition.z = bodyPart.transform.position.z - 0.05f;

			GameObject spawnedRemainPS = (GameObject) StageController.instance.CreateManagedPS(remainPrefab, startPosition, rotation);

			if (spawnedRemainPS != null) {
				spawnedRemainPS.transform.localScale = randomScale3;
				// The remains are attached to the body part so they move with it.
				bodyPart.AttachGameObject(spawnedRemainPS, false);
			}

			return spawnedRemainPS;
		}
	}

	/// <summary>
	/// Stops the destroy timer
	/// </summary>
	public virtual void StopDestroyTimer() {
		CancelInvoke("DestroyWeapon");
	}

	/// <summary>
	/// Resets the self destruct timer.
	/// </summary>
	public virtual void ResetDestroyTimer() {
		ResetDestroyTimer(autoDestroyTime);
	}

	/// <summary>
	/// Resets the self destruct timer.
	/// </summary>
	public virtual void ResetDestroyTimer(float destroyTime) {
		
		// The given time replaces autoDestroyTime, so a later ResetDestroyTimer() with no argument
		// reuses it. A value of 0 or less cancels auto destruction.
		autoDestroyTime = destroyTime;
		CancelInvoke("DestroyWeapon");
		
		if (autoDestroyTime > 0) {
			Invoke("DestroyWeapon", autoDestroyTime);
		}
	}

	/// <summary>
	/// Destorys this weapon immediately
	/// </summary>
	public virtual void DestroyWeapon() {

		if (!isDestroyed) {

		// The flag is set first so that OnDestroy, triggered by Destroy(gameObject) below, does
		// not call DestroyWeapon again.
		isDestroyed = true;

		CancelInvoke("DestroyWeapon");

		StageController.instance.CreateManagedPS(destroyPSPrefab, transform.position, Quaternion.identity);

		AudioController.instance.PlayWeaponSound(destroySounds, transform.position);

		// The weapon is unregistered before it is recycled or destroyed, so the controller never
		// holds a pooled or dead object.
		WeaponController.instance.UnregisterWeapon(gameObject);

		// If the game object has a recycle script, recycle; otherwise, destroy
		RecycleObject recycler = GetComponent<RecycleObject>();

		if (recycler != null) {
			recycler.Recycle();
			OnRecycle();
		} else {
			Destroy(gameObject);
		}

		// Send the delegate after the explosion is created
		if (destroyWeaponDelegate != null) {
			// The delegate is called after recycling. Handlers receive a weapon that is already
			// inactive or pending destruction, and InitWeapon clears the delegate on reuse.
			destroyWeaponDelegate(this);
		}

		}
	}

	/// <summary>
	/// On destroy of this weapon, be sure to recycle it
	/// </summary>
	protected virtual void OnDestroy() {

		// Call destroy if this is invoked from the destroy command
		if (!isDestroyed) {

			// If this game objects was from the recycle pool, then we need to remove the
			// recycle script
			RecycleObject temp = GetComponent<RecycleObject>();
			// The recycle component is removed when the object is being destroyed for real. This
			// makes DestroyWeapon take the Destroy path instead of returning the object to the
			// pool.
			if (temp != null) {
				Destroy (temp);
			}

			DestroyWeapon();
		}
	}

	protected virtual void OnApplicationQuit() {
		// Marking the weapon as destroyed on quit stops OnDestroy from spawning particles or
		// touching controllers during shutdown.
		isDestroyed = true;
	}

	/// <summary>
	/// On drag began.
	/// </summary>
	protected virtual void OnDragBegan() {
		isBeingDragged = true;

		// If the weapon resets its timer on tap, stop the auto destruct timer
		if (resetDestroyTimerOnTap) {
			StopDestroyTimer();
		}
	}

	/// <summary>
	/// On drag move.
	/// </summary>
	protected virtual void OnDragMove() {
	}

	/// <summary>
	/// On drag ended.
	/// </summary>
	protected virtual void OnDragEnded() {
		isBeingDragged = false;

		// If the weapon resets its timer on tap, restart the auto destruct timer
		if (resetDestroyTimerOnTap) {
			ResetDestroyTimer();
		}
	}

	/// <summary>
	/// Determines whether there should be an alternate weapon image.
	/// </summary>
	protected virtual void SetAlternateImage() {

		// Return if one of the key fields is null
		if (alternateImageSprite == null ||
			alternateImageNames == null ||
		    alternateImagePercentage == null ||
		    alternateImageMultiplier == null) {
			return;
		}

		ResetAlternateImage();

		// If this is true, the alternate image only shows when the weapon is upgraded once.
		if (alternateImageUpgradedOnly && weaponLevel == 0) {
			return;
		}

		float randomValue = UnityEngine.Random.value;
		for (int i = 0; i < alternateImagePercentage.Length; i++) {
			// The same random value is compared against each percentage, so the percentages act as
			// cumulative thresholds. The first index whose threshold exceeds the roll wins. For
			// example, thresholds {0.05, 0.15} give 5% for index 0 and 10% for index 1.
			if (randomValue < alternateImagePercentage[i] && i < alternateImageNames.Length) {
				
				// The current sprite ID is saved so ResetAlternateImage can restore it when the
				// object is reused.
				originalImageIndex = alternateImageSprite.spriteId;
				alternateImageSprite.SetSprite(alternateImageNames[i]);
				// Add the customization prefab
				if(alternateCustomizationNames.Length > i) {
					alternateCustomizationSprite.SetSprite(alternateCustomizationNames[i]);
					// Customization is reapplied because changing the sprite can replace what the
					// customization sprites show.
					ApplyCustomization(currentCustomization);
				}
				
				alternateImageIndex = i;

				break;
			}
		}
	}

	/// <summary>
	/// Resets the alternate image.
	/// </summary>
	protected virtual void ResetAlternateImage() {
		if (alternateImageIndex != -1) {
			// Return to the original image sprite

			alternateImageIndex = -1;

			if (alternateImageSprite != null) {

				alternateImageSprite.SetSprite(originalImageIndex);
			}
		}
	}

	/// <summary>
	/// Raises the recycle event.
	/// </summary>
	protected virtual void OnRecycle() {}

	/// <summary>
	/// Initializes the customization sprites
	/// </summary>
	protected virtual void InitializeCustomization() {
		WeaponCustomizationSprite customizationIfInRoot = GetComponent<WeaponCustomizationSprite>();
		WeaponCustomizationSprite[] customizationSprites = GetComponentsInChildren<WeaponCustomizationSprite>();

		// The sprite list is built from the children plus the root. The root component is appended
		// last only when both exist. If neither exists, the previous array is left unchanged.
		if (customizationIfInRoot == null && customizationSprites != null && customizationSprites.Length > 0) {
			weaponCustomizationSprites = customizationSprites;
		} else if (customizationIfInRoot != null && (customizationSprites == null || customizationSprites.Length <= 0)) {
			weaponCustomizationSprites = new WeaponCustomizationSprite[1];
			weaponCustomizationSprites[0] = customizationIfInRoot;
		} else if (customizationIfInRoot != null && customizationSprites != null && customizationSprites.Length > 0) {
			weaponCustomizationSprites = new WeaponCustomizationSprite[customizationSprites.Length + 1];
			for (int i = 0; i < customizationSprites.Length; i ++) {
				weaponCustomizationSprites[i] = customizationSprites[i];
			}

			weaponCustomizationSprites[weaponCustomizationSprites.Length - 1] = customizationIfInRoot;
		}
	}
	/// <summary>
	/// Applies said customization ID.
	/// </summary>
	public void ApplyCustomization(WeaponCustomizationID customizationID) {
		currentCustomization = customizationID;

		if (weaponCustomizationSprites == null) {
			return;
		}

		foreach (WeaponCustomizationSprite customizationSprite in weaponCustomizationSprites) {
			customizationSprite.SetCustomization(customizationID);
		}
	}
} // WeaponScript
