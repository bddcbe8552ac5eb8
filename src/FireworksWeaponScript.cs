/*
 * A firework rocket that tells its manager whether it cleared the top of the screen, and that
 * detaches its trail and tints its burst with random colours when it explodes. Update sends the
 * success report at most once, and DestroyWeapon reports failure if the ceiling was never reached.
 * InitWeapon reattaches a trail detached by an earlier DoExplosion, so a reused rocket starts with
 * its trail again. OnRecycle restores the collision layer and clears the ceiling flag.
 */
using UnityEngine;

public class FireworksWeaponScript : WeaponScript
{

	private static int LAYER_ONLYCOLLIDEBOSSWALL = 11;
	private static int LAYER_ONLYCOLLIDEBOSS = 12;
	
	public Color[] fireworksColors;
	public int baseColours = 0;

	private float screenHeight;
	private float screenWidth;
	
	private bool passedThreshold;

	private FireworksWeaponManagerScript fireworksManager;
	public ParticleSystem ps;

	private bool trailDetached;
	private bool trailLoop;
	private Vector3 trailLocalPosition;
	private Quaternion trailLocalRotation;

	// Use this for initialization
	void Start () {

		// These are half-extents of the orthographic view. For example, size 5 at aspect 1.6 gives
		// 5 and 8.
		screenHeight = Camera.main.orthographicSize;
		screenWidth = (Camera.main.aspect * screenHeight);		
	}

	protected override void Update ()
	{
		base.Update();

		// The flag is set the first time the rocket rises above screenHeight, whatever its x or
		// velocity. Only an upward-moving rocket inside ±screenWidth counts as a hit, so one
		// passing beside the screen reports nothing.
		if (!passedThreshold) {
			if (transform.position.y > screenHeight) {
				passedThreshold = true;

				if (transform.position.x < screenWidth && transform.position.x > -screenWidth) {
					if (GetComponent<Rigidbody>().velocity.y > 0.0f) {
						
						if (fireworksManager != null) {
							fireworksManager.SetPassedCeiling (true);
						}
					}
				}
			}
		}
	}

	public override void DestroyWeapon ()
	{
		// A rocket destroyed before reaching the ceiling breaks the manager's streak.
		if (!passedThreshold) {
			if (fireworksManager != null) {
				fireworksManager.SetPassedCeiling (false);
			}
		}

		base.DestroyWeapon ();
	}

	public void SetManager (FireworksWeaponManagerScript manager) {
		fireworksManager = manager;
	}

	public override void InitWeapon (int weaponLevel)
	{
		base.InitWeapon(weaponLevel);

		// Restores the saved local pose and loop setting and clears leftover particles, so the
		// reused trail starts fresh.
		if (trailDetached && ps != null) {
			ps.transform.parent = transform;
			ps.transform.localPosition = trailLocalPosition;
			ps.transform.localRotation = trailLocalRotation;
			ps.loop = trailLoop;
			ps.Clear();
			ps.Play();
			trailDetached = false;
		}
	}	

	private void SetCollideWall() {
		gameObject.layer = LAYER_ONLYCOLLIDEBOSSWALL;
	}



	protected override void OnRecycle() {
		base.OnRecycle();

		// Switches back to LAYER_ONLYCOLLIDEBOSS, the layer that SetCollideWall replaces with
		// LAYER_ONLYCOLLIDEBOSSWALL.
		gameObject.layer = LAYER_ONLYCOLLIDEBOSS;
		passedThreshold = false;
	}

	public override GameObject DoExplosion (GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode)
	{
		// The original trail pose is saved only on the first detach, so a later explosion before
		// InitWeapon cannot overwrite it with detached values.
		if (!trailDetached) {
			trailLoop = ps.loop;
			trailLocalPosition = ps.transform.localPosition;
			trailLocalRotation = ps.transform.localRotation;
			trailDetached = true;
		}
		// The trail is unparented and set not to loop, so it fades out where it is instead of
		// following the rocket.
		ps.loop = false;
		ps.transform.parent = null;

		int colorCount = fireworksColors.Length;
		// At level 0 only the first baseColours entries are used. For example, with 6 colours and
		// baseColours 3, indices 0 to 2 are picked, since the integer Random.Range excludes its
		// maximum.
		if (weaponLevel == 0 && baseColours < colorCount)
			colorCount = baseColours;
		
		Color randomColor1 = fireworksColors[Random.Range(0, colorCount)];
		Color randomColor2 = fireworksColors[Random.Range(0, colorCount)];

		GameObject newPsGo = base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, iForceMode);

		if (newPsGo != null) {

			ParticleSystem[] newPs = newPsGo.GetComponentsInChildren<ParticleSystem>();

			if (newPs != null) {

				for (int i = 0; i < newPs.Length; i++) {

					if (newPs[i] != null) {
						// Child system index 1 gets the first colour and every other index gets
						// the second. Indices follow GetComponentsInChildren order.
						if (i == 1) {
							newPs[i].startColor = randomColor1;
						} else {
							newPs[i].startColor = randomColor2;
						}
					}
				}
			}
		}

		return newPsGo;
	}
}
