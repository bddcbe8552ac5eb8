/*
 * Corn bomb on a burning fuse: it explodes explosionTime seconds after InitWeapon, while the fuse
 * slides down to fuseBurntY over the same time. Each accepted boss hit deals damage and throws out
 * three kernels. After enough hits, the corn sprite moves to its next state.
 */
using UnityEngine;

public class CornBombWeaponScript : MeleeWeaponScript {
	
	public GameObject fuse;
	public float explosionTime = 10f;
	public float fuseBurntY = -1.45f;
	public GameObject[] grenadeExplosionPrefabs;
	
	public GameObject kernalPrefab;
	public int hitsPerState = 5;
	public tk2dSprite cornSprite;
	public string[] cornSpriteNames;
	
	private int hitCount;
	private int state;
	
	public override void InitWeapon (int weaponLevel){
		base.InitWeapon (weaponLevel);
		
		Invoke("DoExplosion", explosionTime);
		LeanTween.moveLocalY(fuse, fuseBurntY, explosionTime);
	}
	
	public override GameObject DoExplosion(){
		// Cancelling the pending call lets this run early without a second timed explosion.
		CancelInvoke("DoExplosion");
		
		// The level's damage and coin entries are multiplied by 4 in place before the explosion
		// uses them.
		damage[weaponLevel] *= 4;
		coinsPerHit[weaponLevel] *= 4;
		GameObject explosionPrefab = grenadeExplosionPrefabs[weaponLevel];
		
		return DoExplosion(explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position, explosionDamagesBoss);
	}
	
	override protected void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == GameConstants.TAG_BODY_PART)
		{
			Vector3 rv = collision.relativeVelocity;
			if (rv.sqrMagnitude >= collisionBossVelocitySqr)
			{
				AudioController.instance.PlayWeaponSound(collideBossSounds, transform.position);
				
				// call JUST ONCE
				BodyPart bodyPart = collision.collider.GetComponent<BodyPart>();
				HitBoss(bodyPart);
			}
		}
		else if (collision.gameObject.tag == GameConstants.TAG_WALL) {
			Vector3 rv = collision.relativeVelocity;
			if (rv.sqrMagnitude >= collisionWallVelocitySqr)
			{
				if (canCollideWallTime > Time.time) {
					return;
				}
				
				canCollideWallTime = Time.time + collisionWallCooldown;
				AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position);
			}
		}
		else {
			if (collision.relativeVelocity.sqrMagnitude >= collisionOtherVelocitySqr)
			{
				if (canCollideOtherTime > Time.time) {
					return;
				}
				
				canCollideOtherTime = Time.time + collisionOtherCooldown;
				AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position);
			}
		}
	}
	
	private void HitBoss(BodyPart bodyPart)
	{
		string playerId = bodyPart.bossScript.ownerPlayerID;
		// The cooldown is tracked per boss owner's player ID, so hits on that boss within
		// collisionBossCooldown are ignored.
		if (lastAttackBossTimes.ContainsKey(playerId) && lastAttackBossTimes[playerId]+collisionBossCooldown > Time.time)
		{
			return;
		}
		lastAttackBossTimes[playerId] = Time.time;
		
		// send damage
		SendBossDamage(bodyPart, 1, 1f, actionStateID);
		
		//Split into kernels
		for (int i = 0; i < 3; i++){
			GameObject kernal = Instantiate(kernalPrefab, transform.position, Quaternion.identity) as GameObject;
			Rigidbody rb = kernal.GetComponent<Rigidbody>();
			// insideUnitCircle.normalized gives a flat xy direction; each kernel gets an impulse
			// of 10 to 20 along it.
			rb.AddForce(Random.insideUnitCircle.normalized*Random.Range(10f, 20f), ForceMode.Impulse);
			kernal.GetComponent<CornBombKernalScript>().InitWeapon(weaponLevel);
		}
		
		hitCount++;

		// With hitsPerState 5, the sixth hit advances to state 1 and leaves hitCount at 1, and
		// every fifth hit after that advances again. Past the last sprite name, the state still
		// rises but the sprite stays.
		if (hitCount > hitsPerState){
			hitCount -= hitsPerState;
			state++;
			if (state < cornSpriteNames.Length){
				cornSprite.SetSprite(cornSpriteNames[state]);
			}
		}
	}
	
	protected override void OnDragBegan()
	{
		isBeingDragged = true;
		
		if (resetDestroyTimerOnTap) {
			StopDestroyTimer();
		}
		
		// add constraint rotation not towards aim
		if (weaponAimMode !=  AimMode.NoAim && draggedRigidbody != null) {
			origConstraints = draggedRigidbody.constraints;
			draggedRigidbody.constraints = origConstraints | RigidbodyConstraints.FreezeRotationZ;
		}
	}
}
