/*
 * Tracks recent successful hand-axe hits on the boss and shows them as a blood overlay with up to
 * three levels. Each hit that lands raises a counter, and a repeating timer lowers it by one every
 * subHitTime seconds, so the level falls back if the player stops hitting. The level is the
 * counter divided by hitsPerLevel, and the overlay sprite is swapped only when that level changes.
 */
using UnityEngine;

public class HandAxeWeaponScript : MeleeWeaponScript {

	protected int hitCount = 0;
	protected int newBloodLevel = 0;
	protected int currentBloodLevel = 0;
	public GameObject bloodImage;
	protected FadeScript fader;
	public int hitsPerLevel = 3; //3 hits per level, 3 levels
	public int subHitTime = 3;

	protected void Start(){
		// The first decrement runs subHitTime seconds after Start and then repeats at that
		// interval for the life of the component.
		InvokeRepeating("SubHitCount", subHitTime, subHitTime);
	}
	
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position){
		bool hitSuccessful = base.AttackBoss(bodyPart,position);
			
		//Add blood
		if(hitSuccessful && weaponLevel > 0){

			// At weapon level 1 only, a hit on the head has a 10% chance to cut the boss at the
			// head.
			if(weaponLevel == 1){
				if(Random.value < 0.1f && bodyPart.bodyPartType == BodyPartType.Head){
					bodyPart.bossScript.CutInHalf(BodyPartType.Head, 5f);
				}
				
			}


			//only add blood if the boss takes damage
			if(hitCount <= (hitsPerLevel * 3)){
				hitCount++;
				UpdateBlood();
			}
			//Update the color of the image, then start the fade
			bloodImage.GetComponent<tk2dSprite>().color = Color.white;
			// The fader is added on the first bloody hit and reused afterwards, so repeated hits
			// do not stack several FadeScript components.
			if(fader == null){
				fader = bloodImage.AddComponent<FadeScript>();
			}
			fader.FadeObject(0.1f, 5f);
		}

		return hitSuccessful;
	}

	protected virtual void UpdateBlood(){
		// Integer division picks the level, e.g. with hitsPerLevel 3 a hitCount of 7 gives 7 / 3 =
		// 2 and shows HandAxeBlood2; the count can reach 10, which still gives level 3.
		newBloodLevel = hitCount / hitsPerLevel;
		if(newBloodLevel != currentBloodLevel){
			if(newBloodLevel == 0){
				
			}

			else if(newBloodLevel == 1){
				Utils.ChangeSprite(bloodImage,"HandAxeBlood1");
			}

			else if(newBloodLevel == 2){
				Utils.ChangeSprite(bloodImage,"HandAxeBlood2");
			}

			else if(newBloodLevel == 3){
				Utils.ChangeSprite(bloodImage,"HandAxeBlood3");
			}

			currentBloodLevel = newBloodLevel;
		}
	}
	
	void SubHitCount(){
		if(hitCount > 0){
			hitCount -= 1;
		}
	}
}
