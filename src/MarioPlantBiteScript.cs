/*
 * A trigger on a child of the plant that passes every contact with a body-part-tagged collider to
 * the parent plant's DoBiteDamage, which decides whether the bite lands.
 */
using UnityEngine;

public class MarioPlantBiteScript : MonoBehaviour {

	private MarioPlantWeaponScript plant;

	void Start() {
		plant = GetComponentInParent<MarioPlantWeaponScript>();
	}

	void OnTriggerEnter(Collider iCollider) {
		// Enter reuses the stay handler so that the first frame of contact can also bite.
		OnTriggerStay(iCollider);
	}

	void OnTriggerStay(Collider iCollider) {
		if(plant != null) {
			if(iCollider.tag == GameConstants.TAG_BODY_PART) {
				BodyPart part = iCollider.GetComponent<BodyPart>();
				plant.DoBiteDamage(part, iCollider.transform.position);
			}
		}
	}
}
