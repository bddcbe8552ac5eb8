/*
 * Drops a giant Buddha from above, bounces it once on the bottom wall and then sends it away.
 * Start lifts it to y = 25. InitWeapon picks a mask sprite. The first bottom-wall contact stops
 * crushing and makes the collider solid, and LeaveSoon later launches it up and to the right
 * before destroying it.
 */
using UnityEngine;
using System.Collections;

public class BuddhaWeaponScript : WeaponScript {
	
	public BuddhaCrushScript crushScript;
	public tk2dSprite maskSprite;
	
	bool hitWallOnce = false;

	protected virtual void Start () {
		Vector3 spawnPos = transform.position;
		spawnPos.y = 25;
		transform.position = spawnPos;
	}
	
	public override void InitWeapon(int weaponLevel ) {
		base.InitWeapon(weaponLevel);
		// Mask 2 when the first roll is above 0.3 (70%); otherwise a second, independent roll
		// above 0.6 gives mask 3 (0.3 × 0.4 = 12%), and mask 1 is left (18%).
		int maskId = 1;
		if(UnityEngine.Random.value > 0.3f)
			maskId = 2;
		else if(UnityEngine.Random.value > 0.6f)
			maskId = 3;
		
		maskSprite.SetSprite("GiantBuddhaMask"+maskId);
	}
	
	protected override bool CollideWall(Collider wall, Vector3 position ){
		WallScript wallScript = wall.GetComponent<WallScript>();
		if(wallScript != null && wallScript.wallId == WallID.Bottom && !hitWallOnce){
			AudioController.instance.PlaySound( collideWallSounds[weaponLevel], null, 1f );
			Rigidbody rb = GetComponent<Rigidbody>();
			if(rb != null){
				rb.velocity = Vector3.zero;
				rb.AddForce(Vector3.up*10, ForceMode.VelocityChange);
			}
			// Turning the trigger off lets the Buddha rest solidly on the floor; LeaveSoon turns
			// it back on after 1.5 seconds so it can fly off through other colliders.
			GetComponent<BoxCollider>().isTrigger = false;
			hitWallOnce = true;
			// Stops the crush trigger from crushing bosses again after landing.
			crushScript.hasCollided= true;
			StartCoroutine("LeaveSoon");
			return true;
		}
		return false;
	}
	
	protected virtual void OnTriggerEnter(Collider collider){
		Vector3 newPosition = collider.transform.position;
		if(collider.tag == GameConstants.TAG_WALL){
			CollideWall(collider, newPosition);
		}
		else if(collider.tag == GameConstants.TAG_BODY_PART){
		}
	}
	
	IEnumerator LeaveSoon(){
		yield return new WaitForSeconds(1.5f);
		GetComponent<BoxCollider>().isTrigger = true;
		Rigidbody rb = GetComponent<Rigidbody>();
		if(rb != null){
			rb.velocity = Vector3.zero;
			Vector3 upRight = Vector3.up*18+Vector3.right*3;
			rb.AddForce(upRight, ForceMode.VelocityChange);
		}
		yield return new WaitForSeconds(2);
		Destroy(this.gameObject);
	}
}
