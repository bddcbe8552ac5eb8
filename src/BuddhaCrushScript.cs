/*
 * Crushes the touched boss with a value of 3 on the first body-part trigger contact. hasCollided
 * is public so the Buddha weapon can switch crushing off once it lands.
 */
using UnityEngine;

public class BuddhaCrushScript : MonoBehaviour {
	
	public bool hasCollided = false;

	protected virtual void OnTriggerEnter(Collider collider){
		if(collider.tag == GameConstants.TAG_BODY_PART){
			if(!hasCollided){
				BodyPart body = collider.GetComponent<BodyPart>();
				if(body != null)
					body.bossScript.CrushBoss(3);
				
				hasCollided = true;
			}
		}
	}

}
