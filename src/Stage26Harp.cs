/*
 * A harp that strums, while active, when a boss body part enters its trigger. A strum flickers
 * sprite frames, plays a sound at most every soundCD seconds, kicks the part's rigidbody, spawns
 * music notes and damages the boss at most every damageCD seconds. After despawnTime seconds it
 * calls onDespawn and deactivates itself. OnEnable resets the timers, so each activation starts
 * fresh.
 */
using UnityEngine;

public class Stage26Harp : MonoBehaviour {

	public float despawnTime = 30f;
	public float damageCD = 3f;
	public float soundCD = 0.25f;

	public float damage;
	public float coin;
	public float explosionForce;
	public float torque;

	public GameObject musicNotePSPrefab;
	public tk2dSprite harpSprite;

	private float despawnTimer;
	private float damageTimer;
	private float soundTimer;

	public System.Action onDespawn;

	private AudioSource lastHarpSound;
	
	private void OnEnable() {
		this.despawnTimer = this.despawnTime;
		this.damageTimer = 0;
		this.soundTimer = 0;
	}

	private void Update() {
		this.despawnTimer -= Time.deltaTime;
		// Despawn deactivates the object, which stops Update, so this fires once per activation.
		if (this.despawnTimer <= 0) {
			this.Despawn();
		}

		// Cooldowns count down to just below zero and then stop; a value of zero or less means
		// ready.
		if (this.soundTimer > 0) {
			this.soundTimer -= Time.deltaTime;
		}
		if (this.damageTimer > 0) {
			this.damageTimer -= Time.deltaTime;
		}
	}

	private void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.tag == GameConstants.TAG_BODY_PART) {
			this.harpSprite.SetSprite("Stage26_Harp2");
			// Frames alternate between 2 and 3 for 0.3 s and end on the base frame.
			LeanTween.delayedCall(0.03f, () => this.harpSprite.SetSprite("Stage26_Harp3"));
			LeanTween.delayedCall(0.06f, () => this.harpSprite.SetSprite("Stage26_Harp2"));
			LeanTween.delayedCall(0.09f, () => this.harpSprite.SetSprite("Stage26_Harp3"));
			LeanTween.delayedCall(0.14f, () => this.harpSprite.SetSprite("Stage26_Harp2"));
			LeanTween.delayedCall(0.18f, () => this.harpSprite.SetSprite("Stage26_Harp3"));
			LeanTween.delayedCall(0.25f, () => this.harpSprite.SetSprite("Stage26_Harp2"));
			LeanTween.delayedCall(0.30f, () => this.harpSprite.SetSprite("Stage26_Harp"));
			if (this.soundTimer <= 0) {
				// Stops the previous clip so that repeated strums don't stack.
				if (this.lastHarpSound) {
					this.lastHarpSound.Stop();
				}
				this.lastHarpSound = AudioController.instance.PlaySound (SoundEnum.soundHarp);
				this.soundTimer = this.soundCD;
			}
			Rigidbody body = collider.GetComponent<Rigidbody>();

			if (body) {
				body.AddTorque(0, 0, this.torque);
				// The explosion has radius 3 and upwards modifier 5, measured from the harp's
				// position.
				body.AddExplosionForce(this.explosionForce, this.transform.position, 3f, 5f);
			}

			Singleton<StageController>.instance.CreateManagedPS(this.musicNotePSPrefab, this.transform.position, Quaternion.identity);
			if (this.damageTimer <= 0) {
				BodyPart bodyPart = collider.GetComponent<BodyPart>();

				bodyPart.bossScript.AttackBoss(this.damage, this.coin, WoundID.NoWound, WeaponID.StageWeapon, bodyPart, 5f, BossActionStateID.Ouch);

				this.damageTimer = this.damageCD;
			}
		}
	}

	private void Despawn() {
		if (this.onDespawn != null) { 
			this.onDespawn(); 
		}
		this.gameObject.SetActive(false);
	}

}
