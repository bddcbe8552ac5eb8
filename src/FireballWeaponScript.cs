/*
 * Runs a bouncing fireball that rolls sideways across the arena and burns bosses on contact. Start
 * scatters it with a random velocity, and InitWeapon picks a random horizontal direction. On each
 * collision, top and bottom walls bounce it and side walls turn it back toward the arena. A body
 * part bounces it, reverses it and damages the boss, using up one of canAttackBossXTimes. Every
 * collision then adds a sideways impulse in the current direction. On destruction its particle
 * system is left to finish.
 */
using UnityEngine;

//------------------------------------------------------------------------
public class FireballWeaponScript : WeaponScript
{
	private Rigidbody rigidBody;
	private bool moveRight = true;
	private bool thrown;
	public int canAttackBossXTimes;
	public ParticleSystem ps;
	private Vector3 negateX = new Vector3(0, 1, 1);
	
	//------------------------------------------------------------------------
	private void Start()
	{
		rigidBody = GetComponent<Rigidbody>();
		
		// Dust fire around
		rigidBody.velocity = UnityEngine.Random.insideUnitCircle * 20f;
		
		// In about three launches of four, the random velocity also gets an extra upward 30.
		rigidBody.velocity += UnityEngine.Random.value > .25f? Vector3.up*30f: Vector3.zero;
	}

	//-----------------------------------------------------------------------
	public override void InitWeapon(int weaponLevel) {
		base.InitWeapon(weaponLevel);
		moveRight = UnityEngine.Random.value > .5f;
	}
	
	//------------------------------------------------------------------------
	public void Throw()
	{
		thrown = true;
	}
	
	//------------------------------------------------------------------------
	private void OnCollisionEnter(Collision collision)
	{
		Collider collider = collision.collider;
		if (collider.tag.Equals(GameConstants.TAG_WALL))
		{
			WallScript wallScript = collider.GetComponent<WallScript>();
			
			if (wallScript.wallId == WallID.Bottom || wallScript.wallId == WallID.Top)
			{				
				BounceFireball(wallScript.wallId);
				
			}
			else if (wallScript.wallId == WallID.Left)
			{
				// The left wall always sends it right and the right wall always sends it left, so
				// it cannot keep pushing into a side wall.
				if(!moveRight) moveRight = true;
			}
			else if (wallScript.wallId == WallID.Right)
			{
				if(moveRight)
				{
					moveRight = false;
				}
			}
		}
		else if (collider.tag.Equals(GameConstants.TAG_BODY_PART))
		{
			BounceFireball(WallID.Bottom);
			moveRight = !moveRight;
			AttackBoss(collider.GetComponent<BodyPart>(), transform.position);
			canAttackBossXTimes--;
			// The weapon is destroyed when the count reaches exactly zero after a boss hit.
			if (canAttackBossXTimes == 0)
			{
				DestroyWeapon();
			}
		}
		
		rigidBody.AddForce(!moveRight ? Vector3.left * 5f : Vector3.right * 5f, ForceMode.Impulse);
	}
	
	//-------------------------------------------------------------------------
	public override void DestroyWeapon()
	{
		ps.transform.parent = null;
		// Looping is turned off and the system detached, so current particles finish and the
		// object removes itself after three seconds.
		ps.loop = false;
		ps.GetComponent<AutoDestroyObject>().ResetDestroyTimer(3f);
		base.DestroyWeapon();
	}
	
	//------------------------------------------------------------------------
	private void BounceFireball(WallID wallID)
	{
		// A bottom bounce pushes up with a random 450 to 500, and a top bounce pushes down with
		// 250. It also nudges the position sideways by 5 units per second of frame time in the
		// current direction.
		rigidBody.AddForce(wallID == WallID.Bottom ? Vector3.up * UnityEngine.Random.Range(450f, 500f) : Vector3.down * 250f, ForceMode.Force);
		transform.position += Vector3.right * (Time.deltaTime * 5f) * (!moveRight ? -1f : 1f);
	}
}
