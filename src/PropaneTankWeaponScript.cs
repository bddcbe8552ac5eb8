/*
 * Turns a grenade into a propane tank that springs a gas leak 10 to 15 seconds after InitWeapon.
 * The leak places a hole sprite with gas particles at a random spot on the tank, starts a looping
 * air sound, spins the body and schedules an explosion 2 to 3 seconds later. A bullet hitting the
 * tank can set it off early, and the air sound is stopped when the tank is destroyed or recycled.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Propane tank weapon script.
/// </summary>
public class PropaneTankWeaponScript : GrenadeWeaponScript
{
	public GameObject gasPS;
	public GameObject bulletHole;
	public AudioClip makeHoleClip;

	public int numTimesLeakBeforeExplosion = 5;
	public float xSpread = 0.5f;
	public float ySpread = 0.5f;
	public float rotateInterval = 5.0f;
	public float launchInterval = 5.0f;
	public float rotateForce = 100.0f;
	public float launchForce = 100.0f;
	public AudioClip airClip;
	
	// air sound
	AudioSource airSource;
	
	int currTimesLeak = 0;
	
	Rigidbody rbd;

  protected override void Awake() {
    rbd = GetComponent<Rigidbody>();

    base.Awake();
  }

  public override void InitWeapon(int weaponLevel) {
    base.InitWeapon(weaponLevel);

    // The hole stays hidden until the delayed leak shows it, so a tank that is set up again starts
    // without a visible hole.
    bulletHole.SetActive(false);
    StartCoroutine(DelayedBulletHole());
  }

  public override GameObject DoExplosion() {
      // Throw a camera shake
      BossScript closestBoss = Singleton<BossController>.instance.GetClosestBoss(transform.position);

      Singleton<CameraController>.instance.ShakeCamera(0.25f, 0.25f);
    
      return base.DoExplosion();
  }

  protected override void OnCollisionEnter(Collision collision) {
    base.OnCollisionEnter(collision);

    GunWeaponScript bullet = collision.gameObject.GetComponent<GunWeaponScript>();
    
    // Random.value > 0.3f gives roughly a 70% chance that a bullet collision detonates the tank at
    // once.
    if (bullet != null && Random.value > 0.3f) {
      DoExplosion();
    }
  }
  
  /**
  * Waits random amounts of time before leaking gas.
  */
  IEnumerator DelayedBulletHole() {
    yield return new WaitForSeconds(Random.Range(10.0f, 15.0f));
    CreateBullteHole();
  }

  void CreateBullteHole() {
    bulletHole.SetActive(true);
    // The gas system is spawned against this temporary hole position and parented to the hole, so
    // it rides along when the hole moves to its random spot below.
    bulletHole.transform.localPosition = -Vector3.forward;
    GameObject createdGasPS = Instantiate(gasPS, 
                                          bulletHole.transform.position - Vector3.forward, gasPS.transform.rotation) as GameObject;
    createdGasPS.transform.parent = bulletHole.transform;
    
    // The new local z reuses the gas system's local z, a value measured in the hole's own space.
    bulletHole.transform.localPosition = 
      new Vector3(Random.Range(-xSpread, xSpread), Random.Range(-ySpread, ySpread), createdGasPS.transform.localPosition.z);
    // The int overload of Random.Range is used here, so the angle is a whole number of degrees
    // from -180 to 179.
    bulletHole.transform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(-180, 180));
    
    AudioController.instance.PlayWeaponSound(makeHoleClip, null);
    
    if (airSource == null) {
      airSource = AudioController.instance.PlayWeaponSound(airClip, gameObject);
      airSource.loop = true;
    }
    else {
      airSource.Play();
      airSource.loop = true;
    }
    
    rbd.maxAngularVelocity = 100.0f;
    // For a rotation about z only, eulerAngles holds just a z value between 0 and 360, so the spin
    // is about z. For example, 90 degrees times 100 gives 9000, which maxAngularVelocity clamps to
    // 100.
    rbd.angularVelocity = bulletHole.transform.rotation.eulerAngles * rotateForce;
    
    // Cancelling first means a repeated leak restarts the 2 to 3 second fuse instead of queueing a
    // second explosion.
    CancelInvoke("DoExplosion");
    Invoke("DoExplosion", Random.Range(2.0f, 3.0f));
    
    currTimesLeak++;
    
    // Going past numTimesLeakBeforeExplosion (5 by default) detonates at once without waiting for
    // the fuse.
    if (currTimesLeak > numTimesLeakBeforeExplosion) {
      DoExplosion();
    }
  }

  protected override void OnDestroy() {
    // The air source was set to loop, so it keeps playing unless stopped here.
    if (airSource != null) {
      airSource.Stop();
    }

    base.OnDestroy();
  }

  protected override void OnRecycle() {
    if (airSource != null) {
      airSource.Stop();
    }

    base.OnRecycle();
  }
}
