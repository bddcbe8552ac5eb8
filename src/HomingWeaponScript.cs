using UnityEngine;

/// <summary>
/// Steers a rigidbody toward a boss body part, optionally wandering first, with speed capped at
/// maximumSpeed.
/// </summary>
public class HomingWeaponScript : WeaponScript {

	public float homingForce = 1000f;
	public float maximumSpeed = 2f;
	public bool lookRotation = true; //make it point towards the target
	public float homingEnableDelay = 0.5f;

	public bool randomSeekBeforeHomingEnabled = false;
	public float randomSeekEnabledDelay;
	public float maxSeekRotationSpeed = 20f;

	protected bool homingEnabled = false;
	protected bool randomSeekEnabled = false;

	public BodyPartType bodyPartToHomeTo = BodyPartType.Body;
	
	protected Rigidbody thisRigidbody;
	protected BossScript currentBoss;
	protected float maximumSpeedSqr;
	private Vector3 targetDirection = Vector3.zero;
	
	protected override void Awake(){
		base.Awake();

		//Since this assignment is heavy, we do it in awake rather than in update.
		maximumSpeedSqr = maximumSpeed*maximumSpeed;
		
		// Without a Rigidbody the weapon destroys itself, since all steering goes through it.
		thisRigidbody = GetComponent<Rigidbody>();
		if(thisRigidbody == null){
			DestroyWeapon();
		}
	}

	public override void InitWeapon(int weaponLevel){
		base.InitWeapon(weaponLevel);

		// The boss is picked at launch and kept until it is gone.
		currentBoss = Singleton<BossController>.instance.GetClosestBoss(transform.position);

		// Homing starts after homingEnableDelay and random seek after randomSeekEnabledDelay, both
		// counted from InitWeapon.
		DisableHoming();
		Invoke("EnableHoming", homingEnableDelay);	
		Invoke("EnableRandomSeek", randomSeekEnabledDelay);
	}
	
	protected virtual void EnableHoming(){
		
		homingEnabled = true;
		
	}

	protected virtual void DisableHoming(){
		
		homingEnabled = false;
		
	}

	protected virtual void EnableRandomSeek(){
		randomSeekEnabled = true;
	}

	protected override void Update() {
		base.Update();
		
		//The weapon will only look rotate if:
		//1. The user set the look rotation to true
		//2. The target direction doesnt equal zero vector. 
		//                (we check multiple times per frame)
		if(lookRotation == true && targetDirection != Vector3.zero){
			// Faces along the actual velocity, not the target, so it points where it is
			// travelling.
			Quaternion lookRotation = Quaternion.LookRotation(thisRigidbody.velocity, Vector3.back);
			lookRotation.x = 0f;
			lookRotation.y = 0f;
			transform.rotation = lookRotation;
		}
	}

	protected virtual void FixedUpdate() {		

		//Get the new target if the current target boss doesnt exist
		if(currentBoss == null){
			// When the target boss is gone, the closest one is taken; with no boss left the weapon
			// destroys itself.
			currentBoss = Singleton<BossController>.instance.GetClosestBoss(transform.position);

			if(currentBoss == null){
				DestroyWeapon();
				return;
			}
		}
		
		//Only seek the target if homing is enabled
		if(homingEnabled) {

			targetDirection = currentBoss.GetBodyPart(bodyPartToHomeTo).transform.position - gameObject.transform.position;
			
			// With a homingForce of 1000 and a 0.02 s step the added acceleration is 20; the speed
			// cap below keeps it within bounds.
			Vector3 relForce = targetDirection.normalized * homingForce * Time.deltaTime;
			
			thisRigidbody.AddForce(relForce, ForceMode.Acceleration);
		}
		else if(randomSeekBeforeHomingEnabled && randomSeekEnabled){
			//this rocket has just been spawned. Set the velocity randomly to get it started
			if(thisRigidbody.velocity == Vector3.zero){
				thisRigidbody.velocity = Random.insideUnitCircle.normalized*maximumSpeed;
			
			}

			//If we havent set a target, or if we've randomly seeked way off target, 
			//then we recalculate the target direction to a random one
			if(targetDirection == Vector3.zero || Vector2.Angle(thisRigidbody.velocity, targetDirection) < 10f){
				targetDirection = (Quaternion.Euler(0f, 0f, Random.Range(0f, 360f)) * Vector3.up).normalized * maximumSpeed;
			}
				//Rotate the rocket back towards the target
			Vector3 newVelocity = Vector3.RotateTowards(thisRigidbody.velocity, targetDirection, maxSeekRotationSpeed*Time.deltaTime, 0f);

			thisRigidbody.velocity = newVelocity;
		}


		//Limit Vilocity

		Vector3 velocity = thisRigidbody.velocity;
		// Applies in every mode, including after homing force has been added.
		if(velocity.sqrMagnitude > maximumSpeedSqr) {

			//We have to square the maximum speed to avoid doing a square root operation

			thisRigidbody.velocity = thisRigidbody.velocity.normalized * maximumSpeed;
			
		}
		
	}
}
