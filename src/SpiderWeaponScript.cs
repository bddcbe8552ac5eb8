/*
 * Drives a spider projectile that crawls toward a randomly chosen part of the nearest boss, rides
 * on it while dealing timed damage, and later drops off and runs away from it. Start finds the
 * boss and the floor height, then starts two coroutines. ChangeBossPart picks a new target part
 * every swarmTime seconds, and DetachSpiderTimed lets go after detachTime. FixedUpdate applies
 * homing force, or, while attached, damage and wandering, and it also animates the legs. The
 * hasCollided flag, cleared by HitCoolDownTimer, allows at most one hit per hitCoolDownTime.
 * OnRecycle clears this state so a pooled spider can start over.
 */
using UnityEngine;
using System;
using System.Collections;

public class SpiderWeaponScript : WeaponScript {
	
	public bool homingEnabled = false;
	public float homingForce = 100.0f;
	public float homingMaximumSpeed = 2.0f;
	public float homingRotateSpeed = 500.0f;
	public float hitCoolDownTime = 1.0f;
	/// <summary>
	/// Homing runs only while floorDistance (stageFloorY minus y) exceeds this. With -0.3 and a
	/// floor at 0, a spider at y 0.5 gives -0.5 and gets no force, while one at y 0.1 gives -0.1
	/// and homes.
	/// </summary>
	public float spiderFloorDistance = -0.3f;
	public float detachDistance = 10.0f;
	
	/// <summary>
	/// Set in Start to the top surface of the stage's bottom wall. It keeps its inspector value
	/// when there is no stage or box collider.
	/// </summary>
	public float stageFloorY;

	public GameObject sideSprite;
	public GameObject topSprite;
	public GameObject sideSpriteLegs1;
	public GameObject sideSpriteLegs2;
	public GameObject topSpriteLegs1;
	public GameObject topSpriteLegs2;
	
	public Color greenColor = new Color(0.25f, 0.75f, 0.25f);
	
	private float spriteSwitchTimer = 0.0f;
	private float spriteSwitchTime = 0.1f;
	private bool switchSprite = false;
	
	protected int numBossParts = 6;
	protected bool movingRight = true;

	protected bool attachBossAttack = false;
	public float attachedSpeed = 0.05f;
	public float detachTime = 10.0f;
	public float swarmTime = 3.0f;
	/// <summary>
	/// Radius of the circle the spider wanders in while attached. It is refreshed from the head's
	/// SphereCollider in ChangeBossPart.
	/// </summary>
	protected float bossPartRadius = 0.038f;
	protected bool detached = false;

	protected BossScript boss;
	protected float currentAnimationRate = 0.0f;
	protected Transform bossPart = null;
	protected BodyPart bossBodyPart = null;
	
	protected bool spacePhysics = false;

	protected Rigidbody spiderRigidbody;
	
	protected Vector3 spiderPosition = Vector3.zero;
	private Vector3 randomPosition = Vector3.zero;
	
	private bool hasCollided;
	
	protected void Start() {
		boss = BossController.instance.GetClosestBoss(transform.position);
		
		if (StageController.instance.currentStage != null) {
			BoxCollider bottomBox = StageController.instance.currentStage.bottomWallGO.GetComponent<BoxCollider>();
			
			if (bottomBox != null) {
				// Top of the bottom wall is its centre Y plus half the box height. For example, a
				// wall at y -5 with height 2 gives -4.
				stageFloorY = bottomBox.transform.position.y + bottomBox.size.y/2.0f;
			}
		}

		spiderRigidbody = this.gameObject.GetComponent<Rigidbody>();
		
		spiderRigidbody.rotation = Quaternion.identity;
		
		StartCoroutine(ChangeBossPart());

		// DetachSpiderTimed fires once after detachTime, whether or not the spider ever attached.
		StartCoroutine(DetachSpiderTimed());
	}
	
	public override void InitWeapon(int weaponLevel) {
		base.InitWeapon(weaponLevel);
		
		topSprite.SetActive(false);
		sideSprite.SetActive(true);
	}

	protected void FixedUpdate() {		
		bool bossNotNull = false;

		// A missing boss is looked up again on every physics step, and the step is skipped while
		// none exists.
		if (boss == null) {
			boss = BossController.instance.GetClosestBoss(transform.position);
		}
		else {
			bossNotNull = true;
		}
		
		if (!bossNotNull && boss == null) {
			return;
		}
		
		float floorDistance = stageFloorY - transform.position.y;
		
		if (floorDistance > spiderFloorDistance || spacePhysics) {
			homingEnabled = true;
		}
		else {
			homingEnabled = false;
		}
		
		// Falls back to the boss body until ChangeBossPart has picked a part.
		if (bossPart == null) {
			bossPart = boss.body.transform;
		}
		
		// force goes at bossPart
		Vector3 forceVector = bossPart.position - transform.position;
		
		// Attached spiders get no force, because their rigidbody is kinematic and parented to the
		// part.
		if (homingEnabled && spiderRigidbody != null && !attachBossAttack) {
			float forceDelta = homingForce * Time.deltaTime;

			Vector3 forceDirection = Vector3.zero;

			// Space mode steers in the full XY plane. Ground mode pushes only left or right and
			// mirrors the side sprite to face that way.
			if (spacePhysics) {
				if (detached) {
					forceDirection = -forceVector;
				}
				else {
					forceDirection = forceVector;
				}

				forceDirection.z = 0;
			}
			else {
				// Detached spiders reverse: they move right when the target is to their left, so
				// they run away from the boss.
				if (forceVector.x > 0 && !detached || forceVector.x < 0 && detached) {
					movingRight = true;
				}
				else {
					movingRight = false;
				}

				if (movingRight) {
					forceDirection = new Vector3(1, 0, 0);
					sideSprite.transform.localScale = new Vector3(-1, 1, 1);
				}
				else {
					forceDirection = new Vector3(-1, 0, 0);
					sideSprite.transform.localScale = Vector3.one;
				}
			}
			
			// The force is scaled by deltaTime, then the velocity is clamped. With the defaults
			// that is 100 × 0.02 = 2 per step, capped at speed 2.
			spiderRigidbody.AddForce(forceDirection.normalized * forceDelta, ForceMode.Acceleration);
			
			Vector3 rgVelocity = spiderRigidbody.velocity;
			
			if (rgVelocity.magnitude > homingMaximumSpeed) {
				spiderRigidbody.velocity = spiderRigidbody.velocity.normalized * homingMaximumSpeed;
			}
		}
		
		if (spiderRigidbody != null && attachBossAttack) {
			DoAttachedDamage();
			
			MoveSpider();
			
			// The squared offset is compared with max(detachDistance, radius + 0.1). With
			// detachDistance 10, the spider lets go once it is about 3.16 units from the target
			// part.
			if (forceVector.sqrMagnitude >= Mathf.Max(detachDistance, bossPartRadius + 0.1f)) {
				DetachSpider();
			}
		}

		spriteSwitchTimer += Time.deltaTime;
		
		// The loop catches up when one step spans several 0.1 s intervals, flipping both leg pairs
		// once per interval.
		while (spriteSwitchTimer > spriteSwitchTime) {
			spriteSwitchTimer -= spriteSwitchTime;
			
			switchSprite = !switchSprite;
			
			sideSpriteLegs1.SetActive(switchSprite);
			sideSpriteLegs2.SetActive(!switchSprite);
			
			topSpriteLegs1.SetActive(switchSprite);
			topSpriteLegs2.SetActive(!switchSprite);
		}
	}
	
	/// <summary>
	/// Restores normal physics and unparents the spider. Setting detached reverses homing and sends
	/// later body-part collisions to AttackBoss instead of reattaching.
	/// </summary>
	protected virtual void DetachSpider() {
		topSprite.SetActive(false);
		sideSprite.SetActive(true);
		
		attachBossAttack = false;
		
		spiderRigidbody.isKinematic = false;
		
		Collider myCollider = this.gameObject.GetComponent<Collider>();
		
		if (myCollider != null) {
			myCollider.isTrigger = false;
		}
		
		gameObject.transform.parent = null;
		
		detached = true;
		
		gameObject.layer = 12;
		spiderRigidbody.rotation = Quaternion.identity;
	}
	
	protected virtual IEnumerator DetachSpiderTimed() {
		yield return new WaitForSeconds(detachTime);
		
		DetachSpider();
	}
	
	/// <summary>
	/// A trigger collider and a kinematic body let the spider ride the current bossPart as a child
	/// instead of bouncing off it.
	/// </summary>
	protected virtual void AttachSpider(BodyPart bodyPart) {		
		topSprite.SetActive(true);
		sideSprite.SetActive(false);
		
		Collider myCollider = this.gameObject.GetComponent<Collider>();
		
		if (myCollider != null) {
			myCollider.isTrigger = true;
		}		

		attachBossAttack = true;
		
		spiderRigidbody.isKinematic = true;
		
		transform.parent = bossPart.transform;
	}
	
	/// <summary>
	/// Before detaching, any body-part contact attaches the spider. After detaching, a contact
	/// deals damage at the first contact point, at most once per cooldown.
	/// </summary>
	protected override void OnCollisionEnter(Collision iCollision) {
		if (iCollision.gameObject.tag == GameConstants.TAG_BODY_PART) {
			BodyPart bodyPart = iCollision.collider.GetComponent<BodyPart>();
			
			if (!detached) {
				AttachSpider(bodyPart);
			}
			else if (!hasCollided) {
				AttackBoss(bodyPart, iCollision.contacts[0].point);
				
				hasCollided = true;

				StartCoroutine(HitCoolDownTimer());
			}
		}
	}

	/// <summary>
	/// Shares the hasCollided gate with collisions, so an attached spider hits its part once every
	/// hitCoolDownTime seconds.
	/// </summary>
	protected virtual void DoAttachedDamage() {
		if (bossBodyPart != null && !hasCollided) {
			hasCollided = true;
			
			StartCoroutine(HitCoolDownTimer());
			
			AttackBoss(bossBodyPart, transform.position);
		}
	}
	
	protected IEnumerator HitCoolDownTimer() {
		yield return new WaitForSeconds(hitCoolDownTime);
		
		hasCollided = false;
	}
	
	protected virtual void MoveSpider() {
		if (bossPart != null) {
			// Reparents when ChangeBossPart has switched targets, so the local positions below
			// refer to the new part.
			if (bossPart != transform.parent) {
				transform.parent = bossPart;
			}
			
			spiderPosition = transform.localPosition;

			// A new wander point is drawn once the spider is within 0.1 units (0.01 squared) of
			// the current one. The point's z of -0.5 keeps it in front of the part.
			if (Mathf.Abs((spiderPosition - randomPosition).sqrMagnitude) < 0.01f) {
				randomPosition = UnityEngine.Random.insideUnitCircle * bossPartRadius;
			}

			randomPosition.z = -0.5f;

			// Moves a small fraction per step: 0.05 × 0.02 = 0.001 of the remaining offset.
			spiderPosition = Vector3.Slerp(spiderPosition, randomPosition, Time.deltaTime * attachedSpeed);
			
			transform.localPosition = spiderPosition;
		}
	}
	
	/// <summary>
	/// If no boss exists when this starts, it waits swarmTime once and ends. Otherwise it loops for
	/// the spider's lifetime.
	/// </summary>
	protected IEnumerator ChangeBossPart() { 
		bool bossNotNull = false;
		
		if (boss == null) {
			boss = BossController.instance.GetClosestBoss(transform.position);
		}
		else {
			bossNotNull = true;
		}
		
		if (!bossNotNull && boss == null) {
			yield return new WaitForSeconds(swarmTime);
		}
		else {
			while(true) {
				// The roll maps to parts as follows: under 0.4 is the head, 0.4–0.6 the body, then
				// 0.1 each for the left hand, right hand and left foot, and the rest the right
				// foot. For example, 0.65 picks the left hand.
				float randomBossPart = UnityEngine.Random.value;
				
				// chance to be head = 40%
				if (randomBossPart < 0.4f) {
					bossPart = boss.head.transform;
				} else if (randomBossPart < 0.6f) {
					bossPart = boss.body.transform;
				} else if (randomBossPart < 0.7f) {
					bossPart = boss.leftHand.transform;
				} else if (randomBossPart < 0.8f) {
					bossPart = boss.rightHand.transform;
				} else if (randomBossPart < 0.9f) {
					bossPart = boss.leftFoot.transform;
				} else {
					bossPart = boss.rightFoot.transform;
				}
				
				if (bossPart != null) {
					if (randomBossPart < 0.4f) {
						// Only the head's SphereCollider updates the radius. Other parts keep the
						// previous value.
						SphereCollider sphere = bossPart.GetComponent<SphereCollider>();
						
						if (sphere != null) {
							bossPartRadius = sphere.radius;
						}
					}
					else if (randomBossPart < 0.4f) {
						CapsuleCollider capsule = bossPart.GetComponent<CapsuleCollider>();
						
						if (capsule != null) {
							bossPartRadius = capsule.radius;
						}
					}
					// DoAttachedDamage uses this component to deal damage.
					bossBodyPart = bossPart.gameObject.GetComponent<BodyPart>();
				}
				
				yield return new WaitForSeconds(swarmTime);
			}
		}
	}
	
	protected override void OnRecycle() {
		// Clears parenting, flags, targets and kinematic mode for reuse. The sprites are reset in
		// InitWeapon instead.
		gameObject.transform.parent = null;
		
		gameObject.layer = 0;
		
		collider.isTrigger = false;
		
		detached = false;
		
		homingEnabled = false;
		
		hasCollided = false;
		
		attachBossAttack = false;
		
		bossPart = null;

		bossBodyPart = null;

		spiderRigidbody.isKinematic = false;

		base.OnRecycle();
	}
}
