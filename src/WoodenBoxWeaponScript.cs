using UnityEngine;

/// <summary>
/// Wooden box weapon script.
/// </summary>
public class WoodenBoxWeaponScript : WeaponScript {

	/// <summary>
	/// The explosion PS.
	/// </summary>
	public GameObject explosionPS;
	/// <summary>
	/// The total hits until it breaks.
	/// </summary>
	public int totalHits = 5;
	/// <summary>
	/// The current hits.
	/// </summary>
	private int currentHits;
	/// <summary>
	/// The weapon prefabs.
	/// </summary>
	public GameObject[] weaponPrefabs;
	/// <summary>
	/// The wood prefabs.
	/// </summary>
	public GameObject[] woodPrefabs;
	/// <summary>
	/// The current weapon prefab.
	/// </summary>
	private GameObject weaponPrefab;
	/// <summary>
	/// The number of weapons created at upgrade level 0 and 1
	/// </summary>
	public int[] numOfObjects;

	/// <summary>
	/// Randomly select which prefab to make this time
	/// </summary>
	protected void Start () {
		// One weapon prefab is picked per box and reused for every spawned weapon.
		weaponPrefab = weaponPrefabs[UnityEngine.Random.Range (0, weaponPrefabs.Length)];
	}
	
	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	protected override void OnCollisionEnter (Collision collision) {
		base.OnCollisionEnter (collision);

		// A box hit counts only if it is a boss-speed body part hit. The base attack cooldown does
		// not apply to this count, so every such hit increments it.
		if (collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr && collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
			currentHits += 1;

			// The check uses == rather than >=, so the box breaks exactly on hit number totalHits.
			// A totalHits value of 0 or less never breaks it.
			if (currentHits == totalHits) {
				Rigidbody rigidbody = GetComponent<Rigidbody>();
				// The box's velocity is captured before it is destroyed so that the spawned
				// weapons carry on with the same momentum.
				Vector3 currentVelocity = rigidbody.velocity;
					Instantiate (explosionPS, transform.position, Quaternion.identity);

				// Instantiate what is on the box
				for (int i = 0; i < numOfObjects[weaponLevel]; i++) {

					// Spawn one weapon prefab
					GameObject newWeapon = Instantiate(weaponPrefab, transform.position, Quaternion.identity) as GameObject;
					if (newWeapon != null) {
						WeaponScript newWeaponScript = newWeapon.GetComponent<WeaponScript>();
						if (newWeaponScript != null) {
							// Spawned weapons always start at level 0. The box's own weaponLevel
							// only controls how many weapons are spawned.
							newWeaponScript.InitWeapon(0);
						}

						Rigidbody newWeaponRigidbody = newWeapon.GetComponent<Rigidbody>();
						if (newWeaponRigidbody != null) {
							newWeaponRigidbody.AddForce(currentVelocity, ForceMode.VelocityChange);
						}
					}
				}
					// Destroy this object
					Destroy (this.gameObject);
			}

		}
		
	}
	
}
