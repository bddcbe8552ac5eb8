/*
 * A melee dagger that shakes the camera on every contact, and on contact with any part other than
 * a shield spawns five explosion effects scattered within a unit circle. On a hit, a level 1
 * dagger may cut the boss head in half, and a blood overlay rises through up to three levels; each
 * hit also resets the overlay to white and fades it. hitCount rises by one per hit and falls by
 * one every subHitTime seconds, so the blood level drops again when hits stop.
 */
using UnityEngine;

public class MedievalDaggerWeaponScript : MeleeWeaponScript {

	public int hitsPerLevel = 3;
	public int subHitTime = 3;
	public int amountOfBlood = 5;
	public GameObject bloodImage;

	protected int hitCount = 0;
	protected int newBloodLevel;
	protected int currentBloodLevel = 0;
	protected FadeScript fader;
	public float shakeDuration;
	public float shakeMagnitude;

	protected void Start() {
		// SubHitCount first runs after subHitTime seconds and then repeats at that interval.
		InvokeRepeating("SubHitCount", subHitTime, subHitTime);
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {

		Singleton<CameraController>.instance.ShakeCamera(shakeDuration, shakeMagnitude);

		GameObject currentExplosion = null;

		if(bodyPart.GetType() != typeof(BodyPartShield)) {

			// Picks one random prefab; a null or empty list means no effects are spawned.
			currentExplosion = (explosionPSOnBossPrefab != null && explosionPSOnBossPrefab.Length > 0) ? explosionPSOnBossPrefab[Random.Range(0, explosionPSOnBossPrefab.Length)] : null;
		}

		if(currentExplosion != null) {
			for(int i=0; i < 5; i++) {
				Vector2 random = Random.insideUnitCircle; 
				Instantiate(currentExplosion, position + new Vector3(random.x, random.y, 0), Quaternion.identity);
			}
		}

		bool attackHit = base.AttackBoss(bodyPart, position);
		
		if(attackHit) {
			
			// Init the chance that the dagger cut the boss's
			if(weaponLevel == 1 && Random.value < .1 && bodyPart.bodyPartType == BodyPartType.Head) {
				bodyPart.bossScript.CutInHalf(BodyPartType.Head, 5);
			}

			// update blood's level
			if(hitCount <= (hitsPerLevel * 3)) { // max 3 Levels
				hitCount++;
				UpdateBlood();
			}

			// re-enable blood's children GO's
			bloodImage.GetComponent<tk2dSprite>().color =	Color.white;
			if(fader == null) {
				fader = bloodImage.AddComponent<FadeScript>();
			}
			fader.FadeObject(0.1f, 5);
		}
		
		return attackHit;
	}

	protected virtual void UpdateBlood() {
		
		// Integer division: 0 to 2 hits give level 0, 3 to 5 give level 1, 6 to 8 give level 2,
		// and 9 or 10 give level 3. This runs only on hits, so any decay from SubHitCount shows on
		// the next hit.
		newBloodLevel = hitCount / hitsPerLevel;
		
		if(newBloodLevel != currentBloodLevel) {
			
			if(newBloodLevel == 0) {
				// there is no blood...
				bloodImage.gameObject.SetActive(false);
			} else if(newBloodLevel == 1) {
				// 1st level
				bloodImage.gameObject.SetActive(true);
				Utils.ChangeSprite(bloodImage, "MedievalDaggerBlood1");
			} else if(newBloodLevel == 2) {
				// 2nd level
				bloodImage.gameObject.SetActive(true);
				Utils.ChangeSprite(bloodImage, "MedievalDaggerBlood2");
			} else if(newBloodLevel == 3) {
				// last level
				bloodImage.gameObject.SetActive(true);
				Utils.ChangeSprite(bloodImage, "MedievalDaggerBlood3");
			}
			
			currentBloodLevel = newBloodLevel;
		}
		
	}

	private void SubHitCount() {
		if(hitCount > 0){
			// Lowering the count does not refresh the blood sprite by itself.
			hitCount--;
		}
	}

}
