/*
 * Moves a laser bolt down at 17 units per second with a random sideways speed and colours its line
 * randomly. On any trigger contact it spawns a matching tinted explosion and destroys itself; body
 * parts it hits while moving take 15 burn damage.
 */
using System;
using UnityEngine;

public class LaserScript : MonoBehaviour {
	public GameObject explosionPS;
	
	/// <summary>
	/// Velocity per second; Start replaces x with a value from -13 to 7.
	/// </summary>
	private Vector3 movement = new Vector3(0, -17, 0);
	private Vector3 position = new Vector3(0, 0, 0);
	private Color laserColour = Color.white;
	private bool move = true;
	
	// Use this for initialization
	void Start () {
		position = transform.position;
		position.z = 0;
		laserColour = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
		movement.x = UnityEngine.Random.Range(-13f, 7f);
		
		var line = GetComponent<LineRenderer>();
		// The second line point lies one unit along the travel direction.
		line.SetPosition(1, movement.normalized);
		line.SetColors(laserColour, laserColour);
	}
	
	// Update is called once per frame
	void Update () {
		if (move) {
			position += movement * Time.deltaTime;
			transform.position = position;
		}
	}
	
	void OnTriggerEnter (Collider collision) {
		if (collision.CompareTag(GameConstants.TAG_BODY_PART) && move) {
			var body = collision.gameObject.GetComponent<BodyPart>();
			if (body != null) {
				body.bossScript.AttackBoss(15, 0, WoundID.Burn, WeaponID.StageWeapon, body, BossActionStateID.Ouch);
			}
		} else if (collision.CompareTag(GameConstants.TAG_WALL) && move) {
			
		}
		
		var explosion = GameObject.Instantiate(explosionPS, transform.position, Quaternion.identity) as GameObject;
		if (explosion != null) {
			var ps = explosion.GetComponent<ParticleSystem>();
			ps.startColor = laserColour;
		}
		
		Destroy(gameObject); 
	}
	
}
