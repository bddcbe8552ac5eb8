using UnityEngine;

/// <summary>
/// Reusable homing weapon script for weapons that move towards boss.
/// </summary>
public class RCHomingPlaneWeaponScript : HomingWeaponScript {

  public ParticleSystem ps;
  private float upperBound;
  private float lowerBound;
  private float leftBound;
  private float rightBound;
  private Vector3 targetDir = Vector3.zero;
  
  public override void InitWeapon(int weaponLevel) {
    base.InitWeapon(weaponLevel);

    // get x bounds of stage
    leftBound = Singleton<StageController>.instance.currentStage.leftWallGO.transform.localPosition.x;
    rightBound = Singleton<StageController>.instance.currentStage.rightWallGO.transform.localPosition.x;
    // Top and bottom are pulled in by 5 units so the plane turns back before reaching those walls;
    // left and right use the walls as they stand.
    upperBound = Singleton<StageController>.instance.currentStage.topWallGO.transform.localPosition.y - 5f;
    lowerBound = Singleton<StageController>.instance.currentStage.bottomWallGO.transform.localPosition.y + 5f;

    InvokeRepeating("SetNewDirections", 0.2f, 0.2f);
  }

  private void CompleteObjective() {
  }
  
  protected override void Update() {
    base.Update();

    if (lookRotation && targetDir != Vector3.zero) {
      Quaternion forwardRotation = Quaternion.LookRotation(thisRigidbody.velocity, Vector3.back);
      forwardRotation.x = 0f;
      forwardRotation.y = 0f;
      transform.rotation = forwardRotation;
    }
    
    // change direction based on velocity
    transform.localScale = new Vector3(transform.up.x < 0 ? -1 : 1, 1, 1);
  }
  
  protected override void FixedUpdate() {
    // Velocity turns toward targetDir by at most maxSeekRotationSpeed radians per second and keeps
    // its length, since the magnitude change is 0.
    thisRigidbody.velocity = Vector3.RotateTowards(thisRigidbody.velocity, targetDir, maxSeekRotationSpeed * Time.deltaTime, 0f);
  }

  /// <summary>
  /// Sets the new directions for random case and homing case
  /// </summary>
  void SetNewDirections() {
    // With no boss left the plane removes itself instead of flying aimlessly.
    if (currentBoss == null) {
      currentBoss = Singleton<BossController>.instance.GetClosestBoss(transform.position);

      // exit early if there is no boss to attack
      if (currentBoss == null) {
        DestroyWeapon();
        return;
      }
    }

    // initialize movement
    if (thisRigidbody.velocity == Vector3.zero) {
      // A still plane gets a random heading at full speed so the angle test below has a velocity
      // to compare.
      thisRigidbody.velocity = Random.insideUnitCircle.normalized * maximumSpeed;
    }

    // if we need new direction
    if (targetDir == Vector3.zero || Vector2.Angle(thisRigidbody.velocity, targetDir) < 10.0f) {
      // is homing and we can home at the given moment
      if (homingEnabled) {
        targetDir = currentBoss.GetBodyPart(bodyPartToHomeTo).transform.position - gameObject.transform.position;
        // The aim at the body part is scattered by up to 45 degrees either way, giving a weaving
        // approach.
        targetDir = (Quaternion.Euler(0, 0, Random.Range(-45f, 45f)) * targetDir).normalized * maximumSpeed;
      }
      // move in random direction (because when we chose our target based on random degrees if could be
      // within our bounds)
      else {
        targetDir = (Quaternion.Euler(0, 0, Random.Range(-0f, 360f)) * Vector3.up).normalized * maximumSpeed;
      }
      
    }

    // figure out if we are within bounds whether we are homing or non-homing
    
    // Not within horizontal bounds, move in opposite direction
    if (!CheckBounds()) {
      // Outside the bounds the target becomes the world origin, overriding any homing or random
      // course chosen above.
      targetDir = Vector3.zero - transform.position;
    }
  }
  
  public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode = ForceMode.Impulse) {
    DraggableObject thisDraggableObject = GetComponent<DraggableObject>();
    
    // The particle system is unparented and stops looping so its trail finishes after the plane is
    // gone.
    ps.transform.parent = null;
    ps.loop = false;

    // Exploding while the player drags the plane counts toward its objective.
    if (thisDraggableObject.isBeingDragged) {
      Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objRCHomingPlane);
    }
    return base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, iForceMode);
  }
  
  private bool CheckBounds() {
    return transform.position.x > leftBound && transform.position.x < rightBound &&
      transform.position.y > lowerBound && transform.position.y < upperBound;
  }
}
