/*
 * Forwards collisions between the boulder and boss body parts to the owning RuinsBoulderScript,
 * which that script's Start assigns.
 */
using UnityEngine;

public class RuinsBoulderRockScript : MonoBehaviour {
	public RuinsBoulderScript ruinsBoulderScript;
	
	void OnCollisionEnter(Collision collision) {	
		if (collision.collider.gameObject.tag == GameConstants.TAG_BODY_PART) {
			BodyPart bodyPart = collision.collider.GetComponent<BodyPart>();
			if (bodyPart != null && ruinsBoulderScript != null) {
				ruinsBoulderScript.AttackBoss(bodyPart);
			}
		}
	}
}
