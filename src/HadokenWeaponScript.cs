/*
 * Drives one hadoken projectile. InitWeapon rolls whether it is the red variant, then FlipAndMove
 * picks the matching sprite and particle objects and slides it across the screen; FlipAndMove must
 * come after InitWeapon because SetUpHadoken reads isRed. Trigger contacts send body parts to
 * AttackBoss, walls to CollideWall and anything else to CollideOther. Each hit must pass a
 * per-owner cooldown, and red shots deal reduced damage until their hit count reaches numRedHits.
 */
using UnityEngine;

public class HadokenWeaponScript : WeaponScript
{
	public GameObject hadokenPS;
	public GameObject hadokenPSFlipped;
	public GameObject hadokenPSRed;
	public GameObject hadokenPSFlippedRed;
	public GameObject hadokenSprite;
	public GameObject hadokenSpriteRed;
	public GameObject redExplosionPS;

	public float moveTime = 2;
	public float redHitForce = 100;

	int hitCount;
	public float[] redChance = new float[2] {0.1f, 0.25f};
	int numRedHits = 4;

	bool isRed;
	bool isFlipped;

	public float shakeIntensity = 0.5f;
	public float shakeDecay = 0.9f;

	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);
		
		canCollideWallTime = Time.time + collisionWallCooldown;

		// Indexed by weaponLevel; with the defaults, a level-0 shot is red 10% of the time and a
		// level-1 shot 25% of the time.
		isRed = Random.value < redChance[weaponLevel];
		hitCount = 0;
		
	}
	
	public void FlipAndMove(bool flipped, float moveTo)
	{
		isFlipped = flipped;
		SetUpHadoken();
		
		// Unflipped shots start on the right and head to -moveTo, while flipped ones start on the
		// left and head to +moveTo; only x changes, over moveTime seconds.
		if (!flipped)
			moveTo = moveTo * -1;
		Utils.MoveTo(gameObject, new Vector3(moveTo, transform.localPosition.y, transform.localPosition.z), moveTime);
	}
	
	void OnTriggerEnter(Collider collider) 
	{
		// if we hit a boss then attack it
		if (collider.gameObject.tag == GameConstants.TAG_BODY_PART)
		{
			BodyPart bodyPart = collider.GetComponent<BodyPart>();
			
			bool hit = AttackBoss(bodyPart, gameObject.transform.position);
		}
		else if (collider.gameObject.tag == GameConstants.TAG_WALL)
		{
			CollideWall(collider, gameObject.transform.position);
		}
		else 
			CollideOther(collider, gameObject.transform.position);
	}

	/// <summary>
	/// Keeps attacking while the shot overlaps a body part; AttackBoss's per-owner cooldown limits
	/// this to one hit per collisionBossCooldown.
	/// </summary>
	void OnTriggerStay(Collider collider)
	{
		// if we hit a boss then attack it
		if (collider.gameObject.tag == GameConstants.TAG_BODY_PART)
		{
			BodyPart bodyPart = collider.GetComponent<BodyPart>();
			
			bool hit = AttackBoss(bodyPart, gameObject.transform.position);
		}
	}

	void SetUpHadoken()
	{
		// One sprite and at most one of the four particle objects end up active, chosen by colour
		// and direction.
		hadokenSpriteRed.SetActive(isRed);
		hadokenSprite.SetActive(!isRed);
		hadokenPSRed.SetActive(!isFlipped && isRed);
		hadokenPSFlippedRed.SetActive(isFlipped && isRed);
		hadokenPS.SetActive(!isFlipped && !isRed);
		hadokenPSFlipped.SetActive(isFlipped && !isRed);
	}

	protected override bool CollideWall(Collider wall, Vector3 position)
	{
		// Walls are ignored until canCollideWallTime, which InitWeapon also pushes forward, so a
		// shot can't hit a wall in its first collisionWallCooldown seconds.
		if (canCollideWallTime > Time.time)
			return false;
		
		canCollideWallTime = Time.time + collisionWallCooldown;
		GameObject explosionPS = null;
		if (isRed)
			explosionPS = redExplosionPS;
		else 
			explosionPS = explosionPSOnWallPrefab.Length > 0 ? explosionPSOnWallPrefab[Random.Range(0, explosionPSOnWallPrefab.Length)] : null;
		
		// explode
		DoExplosion(explosionPS, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, position, explosionDamagesBoss, explosionForceMode);
		
		// shake camera
		Singleton<MainCameraScript>.instance.shakeCamera(shakeIntensity, shakeDecay);
		
		// play collide snd
		AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position, 1);
		return true;
	}
	
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		// check that we can still attack the boss
		string playerID = bodyPart.bossScript.ownerPlayerID;
		// The cooldown is keyed on the boss owner, so all body parts of one owner's boss share it;
		// for example, with a 0.5 s cooldown and a hit at 10.0, a contact at 10.3 is refused.
		if (lastAttackBossTimes.ContainsKey(playerID) && lastAttackBossTimes[playerID] + collisionBossCooldown > Time.time)
			return false;// we can't attack

		lastAttackBossTimes[playerID] = Time.time;


		if (isRed)
		{
			// roll for penetration
			
			if (++hitCount >= numRedHits)// always pent after x hits
			{
				// boss damage
				SendBossDamage (bodyPart, 1, 1, actionStateID);
				
				// check for sever
				if (Random.value < severLimbChance)
					bodyPart.SeverBodyPart();
				
				GameObject explosionPS = null;
				
				// Shield parts still get the force and the DoExplosion call, but with no particle
				// effect.
				if (bodyPart.GetType() != typeof(BodyPartShield))
				{
					explosionPS = redExplosionPS;
				}
				
				// push the bossPart in direction of hadoken
				bodyPart.AddForce((bodyPart.transform.position - transform.position).normalized * -redHitForce, ForceMode.Acceleration);
				
				// explode
				DoExplosion(explosionPS, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, position, explosionDamagesBoss, explosionForceMode);
			}
			else// still gotta roll
			{
				// boss damage
				SendBossDamage (bodyPart, 1, 0.4f, actionStateID);
				
				// push the bossPart in direction of hadoken
				bodyPart.AddForce((bodyPart.transform.position - transform.position).normalized * -redHitForce, ForceMode.Acceleration);
				
				// create remains
				if (remainPrefabs != null && remainPrefabs.Length > 0)
					CreateRemains(bodyPart, position, remainPrefabs[Random.Range(0, remainPrefabs.Length)]);

			}
		}
		else
		{
			// boss damage
			SendBossDamage (bodyPart, 1, 1, actionStateID);
			
			// check for sever
			if (Random.value < severLimbChance)
				bodyPart.SeverBodyPart();
			
			GameObject explosionPS = null;
			
			if (bodyPart.GetType() != typeof(BodyPartShield))
			{
				explosionPS = explosionPSOnBossPrefab != null && explosionPSOnBossPrefab.Length > 0 ? explosionPSOnBossPrefab[Random.Range(0, explosionPSOnBossPrefab.Length)] : null;
			}
			
			// push the bossPart in direction of hadoken
			bodyPart.AddForce((bodyPart.transform.position - transform.position).normalized * -redHitForce, ForceMode.Acceleration);
			
			// explode
			DoExplosion(explosionPS, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, position, explosionDamagesBoss, explosionForceMode);
		}
		
		// shake camera
		Singleton<MainCameraScript>.instance.shakeCamera(shakeIntensity, shakeDecay);
		
		// play collide snd
		AudioController.instance.PlayWeaponSound( collideBossSounds, transform.position, 1);
		
		// True for every hit that passes the cooldown, including the reduced red hits.
		return true;
	}
}
