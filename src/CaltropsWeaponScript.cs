/*
 * Provides caltrops that spin through the air with a looping sound and, on a hard enough hit, may
 * stick to a boss part or a wall. FixedUpdate spins them and records their pose until they attach.
 * AttachToObject puts them back in the recorded pose, makes them kinematic and parents them to the
 * hit object. Dragging detaches them and turns them gradually upright. DestroyWeapon detaches them
 * and cleans up the sound once. Boss hits have a cooldown per owner player, wall hits have a
 * cooldown in time, and every hit triggers an explosion.
 */
using UnityEngine;

public class CaltropsWeaponScript : WeaponScript {
	
	
	public tk2dSprite weaponSprite;
	
	public AudioClip[] airSounds;
	protected AudioSource airSoundSource;
	
	public float stuckDestroyTime = 7;
	
	public float stickChance = 1;
	
	public float spinSpeed = 5;
	
	protected bool hasAttached = false;
	protected Rigidbody theRigidbody;
	
	protected Vector3 lastPosition = Vector3.zero;
	protected Quaternion lastRotation = Quaternion.identity;
	
	private float rotationTimeStart;
	
	private bool inAir = false;
	
	public float uprightTime = 0.75f;
	
	protected override void Awake() {
		base.Awake();
		theRigidbody = GetComponent<Rigidbody>();
		lastPosition = transform.position;
		lastRotation = transform.rotation;
	}
	
	public override void InitWeapon(int weaponLevel ) {
		base.InitWeapon(weaponLevel);
		// Any previous air sound source is removed before a new one is started, so replays do not
		// stack looping sources.
		if(airSoundSource != null){
			GameObject.Destroy(airSoundSource);
		}
		airSoundSource = AudioController.instance.PlayWeaponSound(airSounds, transform.position, 1f);
		airSoundSource.loop = true;
		
	}
	
	protected virtual void FixedUpdate(){
		if(!hasAttached){
			// The position is saved before the spin and the rotation after it; AttachToObject
			// restores this pose instead of the one produced by the physics contact.
			lastPosition = transform.position;
			transform.RotateAround(transform.position, Vector3.forward, spinSpeed * Time.fixedDeltaTime);
			lastRotation = transform.rotation;
		}
	}
	
	protected override void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
			Vector3 relativeVelocity = collision.relativeVelocity;
			// Impacts slower than the squared velocity threshold are ignored, so resting or
			// sliding contacts do not count as hits.
			if(relativeVelocity.sqrMagnitude < collisionBossVelocitySqr){
				return;
			}
			BodyPart bodyPart = collision.collider.GetComponent<BodyPart>();
			AttackBoss(bodyPart, collision.contacts[0].point);
		}
		else if(collision.gameObject.tag == GameConstants.TAG_WALL) {
			Vector3 relativeVelocity = collision.relativeVelocity;
			if(relativeVelocity.sqrMagnitude < collisionWallVelocitySqr){
				return;
			}
			CollideWall(collision.collider, collision.contacts[0].point);
		}
	}
	
	protected virtual bool AttackBoss(BodyPart bodyPart, Vector3 position ){
		if(airSoundSource != null){
			airSoundSource.Stop();
		}
		string ownerPlayerID = bodyPart.bossScript.ownerPlayerID;

		// The cooldown is tracked per boss owner player ID, so hitting one owner's boss does not
		// block hits on another's.
		if(lastAttackBossTimes.ContainsKey(ownerPlayerID) && lastAttackBossTimes[ownerPlayerID] + collisionBossCooldown > Time.time){
			return false;
		}
		lastAttackBossTimes[ownerPlayerID] = Time.time;
		SendBossDamage(bodyPart, 1, 1, BossActionStateID.Ouch);
		
		if(Random.value < severLimbChance)
			bodyPart.SeverBodyPart();
		
		// The default stickChance of 1 means every hit sticks; once stuck, the weapon stops being
		// dragged and its destroy timer restarts at stuckDestroyTime.
		if(Random.value < stickChance){
			AttachToObject(bodyPart.gameObject);
			if(dragger != null)
				isBeingDragged = false;
			ResetDestroyTimer(stuckDestroyTime);
		}
		
		GameObject explosionPSOnBoss_prefab = (explosionPSOnBossPrefab == null || explosionPSOnBossPrefab.Length <=0) ? null : explosionPSOnBossPrefab[Random.Range(0, explosionPSOnBossPrefab.Length)];
		DoExplosion(explosionPSOnBoss_prefab,explosionForce,explosionTorque,explosionRadius, explosionUpwardMult, position, explosionDamagesBoss, explosionForceMode);
		AudioController.instance.PlayWeaponSound(collideBossSounds, transform.position, 1f);
		return true;
	}
	
	protected override bool CollideWall(Collider wall, Vector3 position ){
		if(airSoundSource != null){
			airSoundSource.Stop();
		}
		// Wall hits use a single time gate: collisionWallCooldown seconds must pass before another
		// wall hit counts.
		if(canCollideWallTime > Time.time)
			return false;
		
		canCollideWallTime = Time.time + collisionWallCooldown;
		
		if(Random.value < stickChance){
			AttachToObject(wall.gameObject);
			if(dragger != null)
				isBeingDragged = false;
			ResetDestroyTimer(stuckDestroyTime);
		}
		
		AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position, 1f);
		GameObject explosionPSOnWall_prefab = (explosionPSOnWallPrefab.Length <=0) ? null : explosionPSOnWallPrefab[Random.Range(0, explosionPSOnWallPrefab.Length)];
		DoExplosion(explosionPSOnWall_prefab,explosionForce,explosionTorque,explosionRadius, explosionUpwardMult, position, explosionDamagesBoss, explosionForceMode);
		return true;
	}

	protected virtual void AttachToObject(GameObject parentGO){
		if(!hasAttached && parentGO != null){
			hasAttached = true;
			// Kinematic with collisions off, the caltrop rides along with its parent and cannot
			// set off further hits until it is detached.
			theRigidbody.isKinematic = true;
			theRigidbody.detectCollisions = false;
			
			transform.position = lastPosition;
			transform.rotation = lastRotation;
			
			transform.parent = parentGO.transform;
		}
	}
	
	protected override void OnDragBegan(){
		base.OnDragBegan();
		rotationTimeStart = Time.time;
		DetachFromParent();
		if(airSoundSource != null){
			GameObject.Destroy(airSoundSource);
		}
	}
	
	protected override void OnDragMove(){
		base.OnDragMove();
		
		if(theRigidbody != null){
			// lerpTime rises from 0 to 1 over uprightTime seconds after the drag begins, so the
			// rotation eases toward zero angle and holds it once fully upright.
			float lerpTime = Mathf.Clamp((Time.time - rotationTimeStart)/uprightTime, 0,1);
			Quaternion upright = new Quaternion(0,0,1, 0);
			upright.eulerAngles = new Vector3(0,0, 0);
			transform.rotation = Quaternion.Slerp(transform.rotation, upright, lerpTime);
		}
	}
	
	protected virtual void DetachFromParent(){
		if(hasAttached){
			hasAttached = false;
			theRigidbody.isKinematic = false;
			theRigidbody.detectCollisions = true;
			transform.parent = null;
		}
	}
	
	public override void DestroyWeapon(){
		// The detach and cleanup run only on the first destroy call.
		if(!isDestroyed){
			DetachFromParent();
			if(dragger != null)
				dragger.SetDraggable(true, 0f);
			if(airSoundSource != null){
				GameObject.Destroy(airSoundSource);
			}
		}
		base.DestroyWeapon();
	}
}
