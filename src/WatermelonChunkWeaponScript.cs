/*
 * Watermelon chunk weapon whose boss attack adds a watermelon hat remain when it strikes a head
 * and a hat prefab is set, and counts that head hit toward the watermelon objective.
 */
using UnityEngine;

public class WatermelonChunkWeaponScript : WeaponScript {
	public GameObject watermelonHatPrefab;
	
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
		if(watermelonHatPrefab != null && bodyPart.bodyPartType == BodyPartType.Head) {
			GameObject createdWatermelon = CreateRemains(bodyPart, Vector3.up*1.5f, watermelonHatPrefab);
			if(createdWatermelon != null) {
				// Overrides the placement the remain was created with: one unit up, one unit back,
				// unit scale and no rotation.
				createdWatermelon.transform.localPosition = Vector3.up+Vector3.forward*-1.0f;
				createdWatermelon.transform.localScale = Vector3.one;
				createdWatermelon.transform.localRotation = Quaternion.identity;
			}

			Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objWatermelon, 1);
		}
		
		// Swaps the sprite on the first remain prefab itself before the base attack runs, for
		// every body part hit, not only heads.
		remainPrefabs[0].GetComponent<tk2dSprite>().SetSprite(alternateImageSprite.spriteId);
		return base.AttackBoss(bodyPart, position);
	}

}
