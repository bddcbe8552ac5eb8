/*
 * Spins a ferris wheel at a steady rate. A touch, accepted at most once per 60 seconds, speeds it
 * up for 5.5 seconds while showing a blurred sprite, emitting flying people and dropping a few
 * person weapons from above. Update derives the angle from rotateTimer and rotateTime. SpeedUp and
 * SlowDown rescale the timer when the period changes, so the wheel's angle stays continuous, and
 * they tell every cart to GoFast or GoSlow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage20FerrisWheel : MonoBehaviour {
	public GameObject wheelSprite;
	public GameObject wheelSpriteBlur;
	public ParticleSystem peopleFlyingPS;
	public List<Stage20FerrisWheelCart> ferrisWheelCarts;
	public TouchableObject ferrisWheelTouchObject;
	public float launchForce = 10000f;
	public float rotateNormalTime = 10f;
	public float rotateFastTime = 0.1f;
	public GameObject personWeaponPrefab;

	int cartCount;
	/// <summary>
	/// Elapsed time within the current revolution, kept in [0, rotateTime] by Update.
	/// </summary>
	float rotateTimer;
	float rotateTime;
	/// <summary>
	/// Set to 1 / rotateTime wherever rotateTime changes, so the angle is the fraction of a turn
	/// times -360.
	/// </summary>
	float rotateTimeMultiplier;
	bool isIncreasing;
	bool isGoingFast;
	
	float ferrisWheelTouchCoolDown = 60f;
	/// <summary>
	/// Starts at -60 so that a touch is accepted as soon as Time.time is above 0.
	/// </summary>
	float lastTouchTime = -60f;
	
	// Use this for initialization
	void Start () {
		this.rotateTime = this.rotateNormalTime;
		this.rotateTimeMultiplier = 1.0f/this.rotateNormalTime;
		cartCount = this.ferrisWheelCarts.Count;
		ferrisWheelTouchObject.touchEventDelegate+=Touched;
	}
	
	void OnDestroy() {
		ferrisWheelTouchObject.touchEventDelegate-=Touched;
	}
	
	public void Touched (int iTouchIndex, TouchType iTouchType, Vector3 iPosition)
	{
		if (iTouchType == TouchType.Began && (Time.time - lastTouchTime) > ferrisWheelTouchCoolDown) {
			StartCoroutine (SpeedUp ());
			lastTouchTime = Time.time;
		}
	}
	
	void Update ()
	{
		rotateTimer += Time.deltaTime;		
		// A loop rather than one subtraction handles frames longer than a whole period, which
		// matters at the 0.1 s fast period.
		while (this.rotateTimer > this.rotateTime) {
			this.rotateTimer -= this.rotateTime;
		}
		transform.rotation = Quaternion.Euler(0, 0, -360 * this.rotateTimer * this.rotateTimeMultiplier);
	}
	
	void SlowDown () {
		if (isGoingFast) {
			// Keeps the angle: a timer of 0.05 in a 0.1 s period (half a turn) becomes 0.05*10/0.1
			// = 5 in a 10 s period, still half a turn.
			this.rotateTimer = this.rotateTimer * this.rotateNormalTime / this.rotateTime;
			this.rotateTime = this.rotateNormalTime;
			this.rotateTimeMultiplier = 1.0f/this.rotateNormalTime;
			wheelSprite.SetActive(true);
			wheelSpriteBlur.SetActive(false);
			peopleFlyingPS.enableEmission = false;
			this.isGoingFast = false;
			for (int i = 0; i < cartCount; ++i) {
				this.ferrisWheelCarts[i].GoSlow();
			}
		}
	}
	
	IEnumerator SpeedUp ()
	{
		// The speed-up only happens when not already fast, but the 5.5 s wait and SlowDown run
		// either way.
		if (this.isGoingFast == false) {
			this.rotateTimer = this.rotateTimer * this.rotateFastTime / this.rotateTime;
			this.rotateTime = this.rotateFastTime;
			this.rotateTimeMultiplier = 1.0f/this.rotateFastTime;
			wheelSprite.SetActive(false);
			wheelSpriteBlur.SetActive(true);
			AudioController.instance.PlaySound(SoundEnum.soundScreams);
			AudioController.instance.PlaySound(SoundEnum.FerrisWheel);
			StartCoroutine(this.ThrowPeople());
			this.isGoingFast = true;
			for (int i = 0; i < cartCount; ++i) {
				this.ferrisWheelCarts[i].GoFast();
			}
		}
		yield return new WaitForSeconds (5.5f);
		SlowDown ();
	}
	
	IEnumerator ThrowPeople()
	{
		yield return new WaitForSeconds (1.5f);
		peopleFlyingPS.enableEmission = true;
		yield return new WaitForSeconds (1f);
		// 3 or 4 people, since the integer upper bound is excluded.
		int numPeople = UnityEngine.Random.Range(3, 5);
		// Orthographic half-height and aspect-scaled half-width: people spawn at world y equal to
		// the half-height, at a random x within plus or minus the half-width, at z = -0.5.
		float screenHeight = Camera.main.orthographicSize;
		float screenWidth = Camera.main.aspect*screenHeight;
		SoundEnum[] createSounds = { SoundEnum.Swing1, SoundEnum.Swing2,  SoundEnum.Swing3,  SoundEnum.Swing4,  SoundEnum.Swing5, SoundEnum.Swing6};
		for (int i = 0; i < numPeople; ++i) {
			Vector3 weaponPosition = new Vector3(UnityEngine.Random.Range(-screenWidth, screenWidth), screenHeight, -0.5f);
			WeaponScript weapon = CreateWeapon(weaponPosition);
			if (weapon != null) {
				AudioController.instance.PlaySound(createSounds);
				Rigidbody rigidBody = weapon.GetComponent <Rigidbody>();
				if (rigidBody != null) {
					Vector3 launchDir = new Vector3 (0, -1f, 0);
					// Pushes each person straight down with launchForce in the default force mode.
					rigidBody.AddForce(launchForce * launchDir);
				}
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 0.8f));
		}
	}
	
	WeaponScript CreateWeapon (Vector3 weaponPosition) {
		// The instance is activated, then its WeaponScript is initialised with 0 and registered
		// with the WeaponController; without one, an error is logged and null is returned.
		GameObject weaponGo = (GameObject)Instantiate(personWeaponPrefab, weaponPosition, Quaternion.identity);			
		weaponGo.SetActive(true);
		WeaponScript weapon = null;
		if (weaponGo!=null) {
			weapon = weaponGo.GetComponent<WeaponScript>();
			if (weapon!=null) {
				weapon.InitWeapon(0);
				Singleton<WeaponController>.instance.RegisterWeapon(weaponGo);
			} else {
				Debug.LogError("Unable to find WeaponScript in <"+weaponGo+">");
			}
		}
		return weapon;
	}
}
