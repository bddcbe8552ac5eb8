/*
 * Spawns the attack helper on the first trigger contact with a boss body part and passes it that
 * part's boss and the Buddha weapon; the collided flag limits each instance to a single spawn.
 */
using UnityEngine;

public class BuddhaCollideScript : MonoBehaviour {
	
	public BuddhaWeaponScript buddhaWeapon;
	public GameObject buddhaAtackPrefab;
	
	bool collided = false;
	
	protected virtual void OnTriggerEnter(Collider collider){
		if(collider.tag == GameConstants.TAG_BODY_PART){
			if(!collided){
				collided = true;
				BodyPart body = collider.GetComponent<BodyPart>();
				GameObject attackGo = (GameObject)Instantiate(buddhaAtackPrefab, Vector3.zero, Quaternion.identity);
				if(attackGo != null){
					BuddhaAttackScript attackScript = attackGo.GetComponent<BuddhaAttackScript>();
					attackScript.Init(body.bossScript, buddhaWeapon);
				}

			}
		}
	}
}
