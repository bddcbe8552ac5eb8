/*
 * A bullet that turns to face its velocity every frame. On each collision it explodes with chance
 * explode, or else plays the wall-hit effect and sound and raises that chance by explodeChance.
 */
using UnityEngine;

public class GDaddyWeaponScript : GunWeaponScript 
{
	/// <summary>
	/// With the defaults, the chance goes 0.4, 0.65, 0.9 and then 1.15 over successive hits.
	/// OnRecycle resets it to 0.4 whatever the inspector value is.
	/// </summary>
	public float explode = 0.4f;
    public float explodeChance = 0.25f; //Default: 0.25f

	Rigidbody rigidBody;

	protected override void Awake()
	{
		rigidBody = GetComponent<Rigidbody>();
		base.Awake();
	}

	protected override void OnRecycle()
	{
		explode = 0.4f;

		base.OnRecycle();
	}

	protected override void Update()
	{
		Quaternion desiredRotation = Quaternion.LookRotation(rigidBody.velocity, Vector3.back);
		// Zeroing the x and y parts keeps only the roll around z, so the sprite points along its
		// flight in the screen plane.
		desiredRotation.x = 0.0f;
		desiredRotation.y = 0.0f;
		transform.rotation = desiredRotation;
		base.Update();
	}

	protected override void OnCollisionEnter(Collision collision)
	{
		if (Random.value < explode) {
			DoExplosion();
			
		} else {
			explode += explodeChance;

			// Every collision that does not explode, including one with a boss part, is handled as
			// a wall hit here.
			Instantiate(explosionPSOnWallPrefab[0], collision.contacts[0].point, Quaternion.identity);
			AudioController.instance.PlaySound(collideWallSounds, collision.contacts[0].point);
		}
	}
}
