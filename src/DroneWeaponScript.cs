/*
 * Drone that flies across the top of the screen with a sine bob, carrying a randomly chosen
 * package that it drops when it passes the x where it was spawned. InitWeapon picks a random
 * speed, bob and direction, sets the start off-screen and attaches the package with its physics
 * and script turned off. Update moves the drone and releases the package. A hit from a gun bullet
 * makes the drone fall and spin, counts toward an objective once, and pushes its despawn to 5 s
 * later.
 */
using UnityEngine;

public class DroneWeaponScript : WeaponScript
{
	public GameObject[] allPackages;

	protected GameObject package;
	protected Vector3 startPos;
	protected Vector3 endPos;
	protected float startTime;
	protected float endTime;
	protected float duration;
	protected float sinAmp;
	protected float sinPeriod;
	protected int direction = 1;
	protected float dropX;
	protected bool packageDropped;
	private bool shotDown;

	public override void InitWeapon( int weaponLevel )
	{
		base.InitWeapon( weaponLevel );
		startTime = Time.time;
		// One crossing takes 2.5–3 s; the bob is 0.1–0.2 units high.
		duration = Random.Range( 2.5f, 3f );
		sinAmp = Random.Range( 0.1f, 0.2f );
		sinPeriod = Random.Range( 4f, 6f );
		direction = Random.value < 0.5f ? 1 : -1;
		// dropX is taken before the drone moves to startPos, so it is the spawn position's x.
		dropX = transform.position.x;
		packageDropped = false;
		endTime = startTime + duration;
		shotDown = false;

		GetComponent<Rigidbody>().isKinematic = true;

		startPos = Camera.main.transform.position;
		// The start is half the view width plus 2 beyond the edge on the side it flies from; with
		// orthographic size 5, aspect 1.6, camera at x 0 and direction 1, startPos.x is -10.
		startPos.x += (-direction) * ( Camera.main.orthographicSize * Camera.main.aspect + 2f );
		startPos.y = Camera.main.orthographicSize * Random.Range( 0.5f, 0.7f );
		startPos.z = transform.position.z;
		endPos = startPos;
		// The end x mirrors the start around world x 0, so in that example the drone ends at +10.
		endPos.x = endPos.x * -1f;
		package = (GameObject)GameObject.Instantiate( allPackages[Random.Range( 0, allPackages.Length )], GameConstants.POS_OFF_SCREEN, Quaternion.identity );
		AttachPackage( package );
		// The package is attached before the drone moves, so it travels with it as a child.
		transform.position = startPos;

	}

	protected override void Update()
	{
		base.Update();
		if ( !shotDown )
		{
			// Lerp clamps its fraction to 1, so the drone waits at endPos until it is destroyed at
			// endTime.
			Vector3 pos = Vector3.Lerp( startPos, endPos, ( Time.time - startTime ) / duration );
			// sinPeriod scales time inside the sine, so larger values bob faster.
			pos.y += Mathf.Sin( Time.time * sinPeriod ) * sinAmp;
			transform.position = pos;
			if ( !packageDropped )
			{
				// The drop test matches the direction of travel, so the package falls the first
				// frame the drone reaches or passes dropX.
				if ( direction > 0 )
				{
					if ( transform.position.x >= dropX )
					{
						DropPackage();
					}
				}
				else
				{
					if ( transform.position.x <= dropX )
					{
						DropPackage();
					}
				}
			}
		}
		// The despawn check runs whether or not the drone was shot down.
		if ( Time.time > endTime )
		{
			DestroyWeapon();
		}
	}

	protected void AttachPackage( GameObject package )
	{
		if ( package == null )
		{
			return;
		}
		WeaponScript packageScript = package.GetComponent<WeaponScript>();
		if ( packageScript != null )
		{
			// While carried, the package's script, collisions and collider are off, and it is
			// initialised at the drone's weapon level.
			packageScript.enabled = false;
			packageScript.InitWeapon( weaponLevel );
		}
		Rigidbody rb = package.GetComponent<Rigidbody>();
		if ( rb != null )
		{
			rb.detectCollisions = false;
			rb.isKinematic = true;
		}
		Collider iCollider = package.GetComponent<Collider>();
		if ( iCollider != null )
		{
			iCollider.enabled = false;
		}

		package.transform.parent = transform;
		package.transform.localPosition = new Vector3( 0, -0.2f, 0.1f );
		// Marks the new package as still carried so Update will drop it.
		packageDropped = false;
	}

	protected void DropPackage()
	{
		if ( package == null )
		{
			return;
		}
		// Undoes everything AttachPackage turned off and unparents the package so it falls freely.
		WeaponScript packageScript = package.GetComponent<WeaponScript>();
		if ( packageScript != null )
		{
			packageScript.enabled = true;
		}
		Rigidbody rb = package.GetComponent<Rigidbody>();
		if ( rb != null )
		{
			rb.detectCollisions = true;
			rb.isKinematic = false;
		}
		Collider iCollider = package.GetComponent<Collider>();
		if ( iCollider != null )
		{
			iCollider.enabled = true;
		}

		package.transform.parent = null;
		// Keeps Update from dropping the package again.
		packageDropped = true;
	}

	protected void OnTriggerEnter( Collider iCollider )
	{
		// Only bullets from either gun type bring the drone down.
		if ( iCollider.GetComponent<GunWeaponScript>() != null || iCollider.GetComponent<FPSGunWeaponScript>() != null )
		{
			ShootDown();
		}
	}

	public void ShootDown()
	{
		// A drone already shot down counts once and keeps its despawn time.
		if ( shotDown )
		{
			return;
		}

		Singleton<ObjectiveController>.instance.TryAndAddProgress( ObjectiveID.objDroneShot, 1 );

		// From here the drone lasts another 5 s whatever its flight time was.
		endTime = Time.time + 5f;
		Rigidbody rb = GetComponent<Rigidbody>();
		// Turning off kinematic mode lets physics take the drone, and the torque spins it as it
		// goes.
		rb.isKinematic = false;
		rb.AddTorque( 0f, 0f, 100f );

		shotDown = true;
		AudioController.instance.PlaySound( SoundEnum.Impact17 );
	}
}
