/*
 * Adds a blood build-up to a melee knife. Each successful hit raises hitCount, which sets a blood
 * sprite level and spawns a colored puddle on the bottom wall under the hit. A repeating timer
 * lowers hitCount by one every subHitTime seconds. Every successful hit also resets the blood
 * image to white and fades it.
 */
using UnityEngine;

public class ButcherKnifeWeaponScript : MeleeWeaponScript {
	
	public int hitsPerLevel = 3;
	public int subHitTime = 3;
	
	int hitCount;
	
	int newBloodLevel;
	int currentBloodLevel;
	
	public GameObject bloodImage;
	public GameObject butcherBloodPuddlePs;
	
	FadeScript fader;

	protected void Start(){
		InvokeRepeating("SubHitCount", subHitTime, subHitTime);
	}
	
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position){
		bool success = base.AttackBoss(bodyPart, position);
		if(success){
			// At weapon level 1, a head hit has a 10% chance to cut the boss in half.
			if(weaponLevel == 1 && Random.value < 0.1f && bodyPart.bodyPartType == BodyPartType.Head){
				bodyPart.bossScript.CutInHalf(BodyPartType.Head, 5);
			}
			
			// With hitsPerLevel 3, counting stops after hitCount reaches 10, which still gives
			// level 3 because of integer division.
			if(hitCount <= hitsPerLevel * 3){
				hitCount ++;
				UpdateBlood();
				
				float wallHeight = StageController.instance.currentStage.bottomWallGO.GetComponent<BoxCollider>().size.y;
				{
					Vector3 bottomWallPosition = StageController.instance.currentStage.bottomWallGO.transform.position;
					{
						// The puddle sits on the top surface of the bottom wall, at the hit's x
						// position and slightly in front along z.
						GameObject bloodPS = (GameObject) Instantiate(butcherBloodPuddlePs, bottomWallPosition+Vector3.up*wallHeight/2 + Vector3.right*position.x + Vector3.forward*-1, butcherBloodPuddlePs.transform.rotation);
						ChangeBloodPuddleColor(bloodPS.GetComponent<ParticleSystem>());
					}
				}
			}
			
			bloodImage.GetComponent<tk2dSprite>().color = Color.white;
			// The fader is added once and reused for later hits.
			if(fader == null)
				fader = bloodImage.AddComponent<FadeScript>();
			fader.FadeObject(0.1f, 5);
		}
		return success;
	}
	
	void UpdateBlood(){
		// Integer division: with hitsPerLevel 3, a hitCount of 7 gives level 2.
		newBloodLevel = hitCount/hitsPerLevel;
		if(newBloodLevel != currentBloodLevel){
			if(newBloodLevel == 0){
			}
			else if(newBloodLevel == 1){
				Utils.ChangeSprite(bloodImage, "butcherKnifeBlood1");
				
			}
			else if(newBloodLevel == 2){
				Utils.ChangeSprite(bloodImage, "butcherKnifeBlood2");
				
			}
			else if(newBloodLevel == 3){
				Utils.ChangeSprite(bloodImage, "butcherKnifeBlood3");
			}
			currentBloodLevel = newBloodLevel;
		}
	}
	
	/// <summary>
	/// Lowering the count does not change the sprite by itself; the new level is only shown on the
	/// next successful hit.
	/// </summary>
	void SubHitCount(){
		if(hitCount > 0){
			hitCount --;
		}
	}
	
	/// <summary>
	/// Blood options not listed in the switch keep the prefab's own start color.
	/// </summary>
	void ChangeBloodPuddleColor(ParticleSystem ps){
		switch (GameModel.instance.optionBloodID)
			{
		case BloodID.Black:
			ps.startColor = Color.black;
			break;
		case BloodID.Rainbow:
			ps.startColor = new Color(Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f));
			break;
		case BloodID.Zombie:
			ps.startColor = Color.green;
			break;
		case BloodID.Gear:
			ps.startColor = Color.grey;
			break;
			}
	}
}
