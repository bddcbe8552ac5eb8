/*
 * Drives a fire-breathing stage feature. While idle the eyes pulse. A breath turns on the damage
 * area and particles for five seconds, then the eyes pulse again and the next breath is scheduled
 * 90 to 150 seconds later. While the breath runs, body parts in the trigger take burn damage at
 * most once per half second, and rigidbodies in it are pushed away from the particle origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage27FireBreathing : StageFeatureScript
{
	public tk2dSprite eyes;
	public ParticleSystem breathPS;
	public Collider breathDamageArea;

	readonly float eyeFlashHalfInterval = 1.5f;
	readonly float breathDuration = 5f;
	readonly float breathBreakTime = 120f;
	readonly float breathBreakTimeVariation = 30f;
	readonly float breathDamageCD = 0.5f;

	public float breathFireDamage = 1f;
	public float breathForce = 1f;

	private float breathDamageTimer = 0f;

	Dictionary<UnityEngine.Collider, BodyPart> bossColliderPartMap = new Dictionary<UnityEngine.Collider, BodyPart>();
	Dictionary<UnityEngine.Collider, UnityEngine.Rigidbody> colliderRigidbodyMap = new Dictionary<UnityEngine.Collider, UnityEngine.Rigidbody>();

	// Update is called every frame, if the MonoBehaviour is enabled.
	void Update()
	{
		// Holding Left Alt and pressing Q starts a breath at once; the following StopFireBreath
		// cancels the already scheduled breath and reschedules it.
		if(Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Q)) {
			StartFireBreath();
		}

		if(breathDamageTimer > 0) {
			breathDamageTimer -= Time.deltaTime;
		}
	}

	protected override void OnFeatureEnabled ()
	{
		StartEyeFlashing();
		breathDamageArea.enabled = false;

		// The first breath comes 15 to 30 seconds after enabling: 30 times a random factor from
		// 0.5 to 1.
		Invoke("StartFireBreath", breathBreakTimeVariation * Random.Range(0.5f, 1f));
	}

	void StartEyeFlashing() {
		LeanTween.cancel(eyes.gameObject);
		// Alpha runs from 0 to 0.6 over 1.5 seconds and back, so one full pulse takes 3 seconds.
		LeanTween.value(eyes.gameObject, UpdateEyesAlpha, 0, 0.6f, eyeFlashHalfInterval).setLoopPingPong();
	}

	void UpdateEyesAlpha(float alpha) {
		eyes.color = new Color(1f, 1f, 1f, alpha);
	}

	void StartFireBreath() {
		AudioController.instance.PlaySound(SoundEnum.soundStage27Fire);

		LeanTween.cancel(eyes.gameObject);
		eyes.color = Color.white;

		breathDamageArea.enabled = true;
		breathPS.Play();

		Invoke("StopFireBreath", breathDuration);
	}

	void StopFireBreath() {
		breathDamageArea.enabled = false;
		breathPS.Stop();

		StartEyeFlashing();

		CancelInvoke("StartFireBreath");
		Invoke("StartFireBreath", breathBreakTime + Random.Range(-breathBreakTimeVariation, breathBreakTimeVariation));
	}

	void OnTriggerStay(Collider collider) {
		// One cooldown is shared by all colliders, so only one hit lands per half second however
		// many body parts are inside.
		if(breathDamageTimer <= 0 && collider.gameObject.tag == GameConstants.TAG_BODY_PART) {
			BodyPart bodyPart;
			// Lookups are cached per collider, a null result included, so GetComponent runs once
			// per collider.
			if(!bossColliderPartMap.TryGetValue(collider, out bodyPart)) {
				bodyPart = collider.gameObject.GetComponent<BodyPart>();
				bossColliderPartMap[collider] = bodyPart;
			}

			breathDamageTimer = breathDamageCD;
			bodyPart.bossScript.AttackBoss(breathFireDamage, 0f, WoundID.Burn, WeaponID.StageWeapon, bodyPart, BossActionStateID.Ouch);
		}

		// make the debris blown away by fire
		Rigidbody rb;
		if(!colliderRigidbodyMap.TryGetValue(collider, out rb)) {
			rb = collider.GetComponent<Rigidbody>();
			colliderRigidbodyMap[collider] = rb;
		}
		// The push ignores the damage cooldown and is applied on every stay callback.
		if(rb != null) {
			Vector3 forceDir = collider.transform.position - breathPS.transform.position;
			rb.AddForce(forceDir.normalized * 300f, ForceMode.Force);
		}
	}
}
