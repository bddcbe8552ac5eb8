using UnityEngine;
using System.Collections;

/// <summary>
/// Record gun weapon script.
/// </summary>
public class RecordGunWeaponScript : WeaponScript 
{
  public Rigidbody weaponRigidbody;
	public float rotationTime = 0.25f;
	public float minVel = 5.0f;
	public int totalBounces = 10;

	public float hitCoolDownTime = 1.0f;

	// The amount of force used to push back a boss.
	public float bossHitForce = 100.0f;
 
  bool isRotating = false;
  float rotationTimer = 0;
  
  public GameObject bouncePS;
	public GameObject[] drillPSPrefab;
	protected int bounces = 0;
	protected Vector3 oldPos;
  public Transform weaponTransform;
  
  bool hasCollided = false;
  protected bool drilling = false;

  public float[] drillChance = new float[2] { 0.1f, 0.25f };
  public int drillCount = 2;
  public float bossHeadRadius = 0.32f;
  public float drillTime = 0.5f;
  public float timeBetweenDrills = 0.5f;
  
  public AudioClip[] drillSound;
  
  protected override void Update() {
    base.Update();
    
    if (isRotating)
    {
      rotationTimer += Time.deltaTime;
      
      // The timer wraps each rotationTime, giving one full turn every 0.25 seconds by default.
      if (rotationTimer > rotationTime)
      {
        rotationTimer -= rotationTime;
      }
      
      float percentOfTime = rotationTimer / rotationTime;
      
      Vector3 rotation = transform.localRotation.eulerAngles;
      rotation.z = percentOfTime * 360.0f;
      transform.localRotation = Quaternion.Euler(rotation);
    }
    
    if (!drilling)
    {
      // Free flight never drops below minVel; a slower velocity is scaled up along its direction,
      // and a zero velocity stays zero.
      if (weaponRigidbody.velocity.magnitude < minVel)
      {
        Vector3 velocity = weaponRigidbody.velocity;
        velocity.Normalize();
        velocity *= minVel;
        weaponRigidbody.velocity = velocity;
      }
      
      // oldPos is frozen once drilling starts.
      oldPos = transform.position;
    }
  }
  
  /**
  * Starts the Rotate animation.
  * Starts rotating.
  * Call when placed on top of turntable.
  */
  public void StartRotating()
  {
    isRotating = true;
  }

  protected override void OnRecycle() {
    base.OnRecycle();

    isRotating = false;
    weaponRigidbody.isKinematic = false;
    hasCollided = false;
    drilling = false;
    bounces = 0;
  }

  /// <summary>
  /// Raises the trigger enter event.
  /// If we hit a boss part, then we see if we should drill, else we bounce backwards.
  /// </summary>
  /// <param name="iCollider">I collider.</param>
  protected void OnTriggerEnter(Collider iCollider) {
    // A drilling record ignores further triggers.
    if (drilling) return;

    Singleton<StageController>.instance.CreateManagedPS(bouncePS, transform.position, Quaternion.identity);

    // Begin drilling
    if (iCollider.gameObject.tag == GameConstants.TAG_BODY_PART && iCollider.gameObject.name == "head"
        && UnityEngine.Random.value < drillChance[weaponLevel] && bounces >= 5) {
      // decided to drill on a hit
      Transform bossHeadT = iCollider.gameObject.transform;
      
      // put the object in front of the boss head on hit.
      Vector3 newPos = (bossHeadT.position + (transform.position - bossHeadT.position).normalized * bossHeadRadius);
      newPos.z = 0.1f;
      transform.position = newPos;
      
      transform.parent = iCollider.gameObject.transform;
      drilling = true;
      
      // The destroy timer is extended to 7 seconds so the record is not removed mid-drill.
      ResetDestroyTimer(7f);

      StartCoroutine(Drill(iCollider));
    }
    // Collided with boss body part, ricoshet back.
    else if (iCollider.gameObject.tag == GameConstants.TAG_BODY_PART && !hasCollided) {
      AudioController.instance.PlayWeaponSound(collideBossSounds, transform.position);
      
      BodyPart bodyPart = iCollider.gameObject.GetComponent<BodyPart>();
      if (bodyPart != null) {
        SendBossDamage(bodyPart, 1f, 1f, actionStateID);
        hasCollided = true;
        StartCoroutine(HitCoolDown());

        Vector3 velocity = weaponRigidbody.velocity;
        bodyPart.rigidbody.AddForce(velocity.normalized * bossHitForce, ForceMode.Impulse);
        
        // turn back
        velocity.x = -velocity.x;
        // Reversing x and y sends the record straight back; z is kept.
        velocity.y = -velocity.y;
        
        weaponRigidbody.velocity = velocity;
      }

      bounces++;
    }
    // hit wall, turn towards the direction opposite to wall collision.
    else if (iCollider.gameObject.tag == GameConstants.TAG_WALL) {
      Vector3 velocity = weaponRigidbody.velocity;

      // turn horizontally
      if (iCollider.gameObject.name == "Left" || iCollider.gameObject.name == "Right") {
        // Wall names decide the axis: Left and Right flip x, Top and Bottom flip y, and other
        // walls leave velocity unchanged but still count a bounce.
        velocity.x = -velocity.x;
      }
      // flip it vertically
      else if (iCollider.gameObject.name == "Top" || iCollider.gameObject.name == "Bottom") {
        velocity.y = -velocity.y;
      }
      
      weaponRigidbody.velocity = velocity;
      
      AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position);
      bounces++;
    }
    
    // bounce until we reach 10 times
    if (bounces >= totalBounces) {
      DestroyWeapon();
    }
  }

  protected virtual IEnumerator HitCoolDown() {
    yield return new WaitForSeconds(hitCoolDownTime);
    hasCollided = false;
  }

  /// <summary>
  /// Drill coroutine
  /// </summary>
  /// <param name="iCollider">I collider.</param>
  protected virtual IEnumerator Drill(Collider iCollider) {
    BodyPart bodyPart = iCollider.gameObject.GetComponent<BodyPart>();
    
    if (bodyPart != null) {
      Transform bossHeadT = iCollider.gameObject.transform;
      weaponRigidbody.isKinematic = true;
      
      Singleton<StageController>.instance.CreateManagedPS(drillPSPrefab[weaponLevel], transform.position, bossHeadT.rotation);
      
      // With bossHeadRadius 0.32 the record sinks (0.32 - 0.1) * 0.5 = 0.11 toward the head centre
      // over the whole drill.
      float drillAmount = ((bossHeadRadius - 0.1f) * 0.5f);
      // dependent on the distance being the head radius away from the object's center
      Vector3 currLocalPosition = transform.localPosition;
      float localPosMag = currLocalPosition.magnitude;
      Vector3 newLocalPos = transform.localPosition.normalized * (localPosMag - drillAmount);
      newLocalPos.z = transform.localPosition.z;
      
      // The sink spans drillTime * drillCount, matching the drill hits below.
      Utils.MoveTo(gameObject, newLocalPos, drillTime * drillCount);
      gameObject.transform.parent = bossHeadT;
      
      if (drillSound != null) {
        AudioController.instance.PlayWeaponSound(drillSound, transform.position);
      }
      
      yield return new WaitForSeconds(drillTime);
      
      for (int i = 0; i < drillCount; i++) {
        Singleton<StageController>.instance.CreateManagedPS(drillPSPrefab[weaponLevel], transform.position, bossHeadT.rotation);
        
        if (drillSound != null) {
          AudioController.instance.PlayWeaponSound(drillSound, transform.position);
        }
        
        yield return new WaitForSeconds(drillTime);
        
        // Each drill pass deals damage after its effect and sound, then waits before the next, so
        // damage lands drillCount times.
        SendBossDamage(bodyPart, 1f, 1f, actionStateID);
        
        yield return new WaitForSeconds(timeBetweenDrills);
      }
    }

    // A record that hit a part without a BodyPart is removed at once without drilling.
    transform.parent = null;
      
    DestroyWeapon();
  }
}
