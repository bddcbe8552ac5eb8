/*
 * Damages a boss body part that stays inside the trigger, at most once every 0.25 s. It also plays
 * a punch sound and spawns a hit effect halfway between the weapon and the part.
 */
using UnityEngine;

public class Stage2SecurityWeapon : MonoBehaviour
{
	float coolDownTimer = 0f;

	public GameObject hitPsPrefab;
	
	void Update () {
		// The timer keeps going negative while idle, so the first contact hits immediately.
		coolDownTimer -= Time.deltaTime;
	}

	void OnTriggerStay(Collider iCollider) {
		
		if (coolDownTimer < 0f && iCollider.gameObject.tag == GameConstants.TAG_BODY_PART) {
			BodyPart bodyPart = iCollider.gameObject.GetComponent<BodyPart>();
			
			if (bodyPart != null) {
				// Set only when a BodyPart component is found; other tagged colliders don't start
				// the cooldown.
				coolDownTimer = 0.25f;

				bodyPart.bossScript.AttackBoss (1f, 1f, WoundID.Bruise, WeaponID.StageWeapon, bodyPart, BossActionStateID.Ouch);
				
				AudioController.instance.PlaySound (new SoundEnum[]{SoundEnum.Punch1, SoundEnum.Punch2, SoundEnum.Punch3}, null, 1f);

				// Midpoint of the two transforms, with z forced to -1.
				Vector3 hitPos = transform.position + 0.5f * (iCollider.transform.position - transform.position);
				hitPos.z = -1f;

				Instantiate(hitPsPrefab, hitPos, transform.rotation);
			}
		}
	}
}
