/*
 * Card projectile that spins from launch until its first collision and then sticks to whatever it
 * hits. A static count rises when a card attaches to a boss body part and falls when such a card
 * is destroyed.
 */
using UnityEngine;

public class PokerCardWeaponScript : ProjectileWeaponScript {
	public tk2dSprite alternateImageSprite2;
	public string[] alternateImageNames2;
	public float[] alternateImagePercentage2;

	public float rotationTime = 0.5f;
	private bool isRotating;
	private bool rotationZ;
	private float rotationTimer;
	private bool isAttachedToBoss;
	public static int numCardsAttachedToBoss;	// Number of non-destroyed cards attached to boss.

    public override void InitWeapon(int weaponLevel) {
		base.InitWeapon(weaponLevel);
		isRotating = true;


		// 80% of cards spin about z, and 40% of those (32% overall) start flipped 180 degrees on
		// x; the remaining 20% spin about x.
		if(Random.value < 0.8f){ //rotate z
			rotationZ = true;

			if(Random.value < 0.4f){ //begin z rotation upside down
				Vector3 rotation = transform.rotation.eulerAngles;
				rotation.x = 180.0f;
				transform.rotation = Quaternion.Euler(rotation);
	        }
		}
	}

    protected override void FixedUpdate() {
		// Replaces the base FixedUpdate and records the pose only until the card attaches, so
		// AttachToObject can snap back to the last physics step before contact.
		if (!hasAttached) {
			lastPosition = transform.position;
			lastRotation = transform.rotation;
		}
	}

	protected override void Update() {
		base.Update();

		if (isRotating) {
			rotationTimer += Time.deltaTime;
			if (rotationTimer > rotationTime) {
				rotationTimer -= rotationTime;
			}
			Vector3 eulerRotation;
			eulerRotation = transform.rotation.eulerAngles;
			// The timer wraps every rotationTime and maps onto 0 to 360 degrees; with the default
			// 0.5 s, a timer of 0.25 s gives 180.
			float zRotationAmount = 360.0f*rotationTimer/rotationTime;
			if (!rotationZ) {
				eulerRotation.x = zRotationAmount;
			} else {
				eulerRotation.z = zRotationAmount;
			}
			transform.rotation = Quaternion.Euler(eulerRotation);
		}
	}

	protected override void OnCollisionEnter(Collision collision) {



		base.OnCollisionEnter(collision);

		isRotating = false;


	}

	protected override void AttachToObject(GameObject parentGO) {
		if (!hasAttached && parentGO != null) {
			hasAttached = true;

			rigidbody.isKinematic = true;
			rigidbody.detectCollisions = false;
			transform.position = lastPosition;
			transform.parent = parentGO.transform;

			if (parentGO.tag == GameConstants.TAG_BODY_PART) {
				isAttachedToBoss = true;
				++numCardsAttachedToBoss;
			}
		}
	}

	protected override void SetAlternateImage() {
		base.SetAlternateImage();

		if (alternateImageSprite2 == null || alternateImageNames2 == null || alternateImagePercentage2 == null) {
			return;
		}
		
		float randFloat = Random.value;
		
		// The percentages act as ascending cumulative thresholds. With 0.5 and 1.0, a roll of 0.7
		// picks the second name, and a roll above every entry leaves the sprite unchanged.
		for (int i=0; i<alternateImagePercentage2.Length; i++) {
			if (randFloat < alternateImagePercentage2[i]) {
				if (i < alternateImageNames2.Length) {
					alternateImageSprite2.SetSprite(alternateImageNames2[i]);
				}
				break;
			}
		}
	}

	public override void DestroyWeapon() {
		// Decrements only for cards that counted themselves, and clears the flag so a second call
		// does not decrement again.
		if (isAttachedToBoss) {
			isAttachedToBoss = false;
			--numCardsAttachedToBoss;
		}
		base.DestroyWeapon();
	}
}
