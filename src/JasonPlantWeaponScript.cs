/*
 * Turns the plant's head each frame to face the head of the closest boss, picking a new boss
 * whenever the current one is gone.
 */
using UnityEngine;

public class JasonPlantWeaponScript : WeaponScript {

	public GameObject head;
	private Rigidbody headRigidbody;
	private BossScript currentBoss;

	protected override void Awake(){
		base.Awake();

		headRigidbody = head.GetComponent<Rigidbody>();
	}
	
	protected override void Update() {
		base.Update();
		
		if(currentBoss == null){
			currentBoss = Singleton<BossController>.instance.GetClosestBoss(head.transform.position);
		}

		if(currentBoss != null){
			// Only the z component of the look rotation is kept, so the head spins within the
			// screen plane.
			Vector3 targetDirection = currentBoss.head.transform.position - head.transform.position;
			Quaternion lookRotation = Quaternion.LookRotation(targetDirection, Vector3.back);
			lookRotation.x = 0f;
			lookRotation.y = 0f;
			
			head.transform.rotation = lookRotation;
		}


	}
}
