/*
 * Places four barrels near the screen corners and fires a projectile from the barrel that holds it
 * toward the barrel whose quadrant the player's touch ends in. Awake works out the corner
 * positions, places the barrels and starts the current barrel spinning. Each valid release spawns
 * a weapon at the current barrel, pushes it toward the target barrel and makes that barrel
 * current. A one-second lockout through canShoot and ResetShot, on top of the inherited cooldown,
 * paces the shots.
 */
using UnityEngine;

public class DKBarrelsWeaponManager : WeaponManager
{
	public DKBarrels[] barrels;
	public GameObject allBarrels;

	protected override void Awake()
	{
		// The top row sits at 85% of screen height and the bottom row at 10%, each inset 10% from
		// the sides.
		topLeft = Camera.main.ViewportToWorldPoint( new Vector3( 0.1f, 0.85f ) );
		topRight = Camera.main.ViewportToWorldPoint( new Vector3( 0.9f, 0.85f ) );
		bottomLeft = Camera.main.ViewportToWorldPoint( new Vector3( 0.1f, 0.1f ) );
		bottomRight = Camera.main.ViewportToWorldPoint( new Vector3( 0.9f, 0.1f ) );
		// Scaling by (1, 1, 0) clears the depth that the viewport conversion copies from the
		// camera.
		topLeft.Scale( new Vector3( 1f, 1f, 0f ) );
		topRight.Scale( new Vector3( 1f, 1f, 0f ) );
		bottomLeft.Scale( new Vector3( 1f, 1f, 0f ) );
		bottomRight.Scale( new Vector3( 1f, 1f, 0f ) );
		// Barrels are indexed 0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right, the same
		// numbering the quadrant test in TouchAction uses, so the array needs at least four
		// entries.
		barrels[0].transform.position = topLeft;
		barrels[1].transform.position = topRight;
		barrels[2].transform.position = bottomLeft;
		barrels[3].transform.position = bottomRight;
		for ( int i = 0; i < barrels.Length; i++ )
		{
			barrels[i].transform.position = new Vector3( barrels[i].transform.position.x, barrels[i].transform.position.y, -1f );
		}
		base.Awake();
		// currentBarrel starts at 0, so the top-left barrel spins first.
		ChangeBarrelSpinning();
		allBarrels.transform.position = Vector3.zero;
	}

	public override void SelectWeapon()
	{
		// Each select, reselect and deselect also clears any pending shot lockout by setting
		// canShoot back to true.
		base.SelectWeapon();
		allBarrels.transform.position = Vector3.zero;
		allBarrels.SetActive( true );
		canShoot = true;
	}

	public override void ReselectWeapon()
	{
		base.ReselectWeapon();
		allBarrels.transform.position = Vector3.zero;
		allBarrels.SetActive( true );
		canShoot = true;
	}

	public override void DeselectWeapon()
	{
		base.DeselectWeapon();
		allBarrels.SetActive( false );
		canShoot = true;
	}

	public float radius = 5f;
	private int currentBarrel;
	private Vector3 topLeft;
	private Vector3 topRight;
	private Vector3 bottomLeft;
	private Vector3 bottomRight;
	public bool canShoot = true;

	public override void TouchAction( TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position )
	{
		// Only a touch release fires, and only once both the cooldown and the one-second lockout
		// have run out.
		if ( touchType == TouchType.Ended && coolDownTimer <= 0f && canShoot )
		{
			// determine where touch is relation to barrels
			bool validShot = true;
			int newBarrel;
			// The quadrant comes from the signs of the world position, with zero counting as right
			// or up; a release at (-3, 2) picks barrel 0 and one at (0, -1) picks barrel 3.
			if ( position.x < 0f && position.y >= 0f ) // left, up
			{
				newBarrel = 0;
			}
			else if ( position.x >= 0f && position.y >= 0f ) // right, up
			{
				newBarrel = 1;
			}
			else if ( position.x < 0f && position.y < 0f ) // left, down
			{
				newBarrel = 2;
			}
			else if ( position.x >= 0f && position.y < 0f ) // right, down
			{
				newBarrel = 3;
			}
			else
			{
				validShot = false;
				newBarrel = currentBarrel;
			}

			// Releasing in the current barrel's own quadrant does nothing.
			if ( newBarrel == currentBarrel )
			{
				return;
			}
			barrels[currentBarrel].RotateTo( barrels[newBarrel].transform.position );


			if ( validShot )
			{
				// Cancelling first keeps a single pending ResetShot, one second after the latest
				// shot.
				CancelInvoke( "ResetShot" );
				Invoke( "ResetShot", 1f );
				canShoot = false;
				WeaponScript ws = CreateWeapon( barrels[currentBarrel].transform.position, Quaternion.identity );
				Rigidbody r = ws.GetComponent<Rigidbody>();
				if ( r != null )
				{
					// The launch speed is launchForceMultiplier + weaponLevel × 10 along the line
					// between barrels; with a multiplier of 20 at level 2 that is 40, raised to
					// minimumLaunchForce if it is lower.
					Vector3 force = ( barrels[newBarrel].transform.position - barrels[currentBarrel].transform.position ).normalized * ( launchForceMultiplier + weaponLevel * 10f );
					// The holding barrel only changes here, so a spawned weapon with no Rigidbody
					// leaves currentBarrel where it was.
					currentBarrel = newBarrel;
					force = force.magnitude < minimumLaunchForce ? force.normalized * minimumLaunchForce : force;
					r.AddForce( force, ForceMode.VelocityChange );
					// Spin is added only when at least one torque bound is non-zero.
					if ( torqueOnLaunchMax != 0f || torqueOnLaunchMin != 0f )
					{
						r.AddTorque( 0f, 0f, Random.Range( torqueOnLaunchMin, torqueOnLaunchMax ), ForceMode.VelocityChange );
					}
				}
			}
		}
	}

	private void ChangeBarrelSpinning()
	{
		barrels[currentBarrel].SetSpinning( true );
	}

	private void ResetShot()
	{
		canShoot = true;
	}
}
