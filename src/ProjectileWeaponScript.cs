using UnityEngine;

/// <summary>
/// Projectile weapon script.
/// </summary>
public class ProjectileWeaponScript : WeaponScript {
  protected Rigidbody rigidbody;

  // if we can attach to boss.
  public bool willAttachToBoss = true;
  // if we can attach to wall.
  public bool willAttachToWall = true;
  // rotate to velocity looking direction
  public bool LookRotation = true;
  // has attached to something or not.
  protected bool hasAttached = false;
  // only true if it is flying.
  private bool canAttach;

  protected Vector3 lastPosition = Vector3.zero;
  protected Quaternion lastRotation = Quaternion.identity;

  protected override void Awake() {
    base.Awake();

    rigidbody = GetComponent<Rigidbody>();

    lastRotation = transform.rotation;

    canAttach = false;
    hasAttached = false;

    Invoke("Attachable", 0.1f);
  }

  public void Reset() {
    DetachFromParent();

    CancelInvoke();
    Invoke("Attachable", 0.1f);
  }

  protected virtual void FixedUpdate() {
    
    if (!hasAttached) {
      
      if (LookRotation && rigidbody.velocity != Vector3.zero) {
          Quaternion forwardRotation = Quaternion.LookRotation(rigidbody.velocity, Vector3.back);
          // Zeroing x and y of the quaternion keeps only the spin about z, so the 2D sprite faces
          // its velocity without tilting out of the plane.
          forwardRotation.x = 0f;
          forwardRotation.y = 0f;
          transform.rotation = forwardRotation;
        }

      // The last free-flight pose is kept because by the time a hit is reported the physics step
      // may have moved the body into the target.
      lastPosition = transform.position;
      lastRotation = transform.rotation;
    }
  }

  /// <summary>
  /// Raises the attack boss event.
  /// </summary>
  /// <returns><c>true</c>, if attack boss was called, <c>false</c> otherwise.</returns>
  /// <param name="bodyPart">Body part.</param>
  /// <param name="position">Position.</param>
  protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
    bool canDamageBoss = base.AttackBoss(bodyPart, position);

    // Boss hits ignore canAttach, so a projectile can stick to the boss immediately; only walls
    // wait for the delay.
    if (canDamageBoss && willAttachToBoss) {
      AttachToObject(bodyPart.gameObject);
    }

    return canDamageBoss;
  }

  /// <summary>
  /// Raises the collide wall event.
  /// </summary>
  /// <returns><c>true</c>, if collide wall was hit, <c>false</c> otherwise.</returns>
  /// <param name="wall">Wall.</param>
  /// <param name="position">Position.</param>
  protected override bool CollideWall(Collider wall, Vector3 position) {
    bool canDamageWall = base.CollideWall(wall, position);

    if (canDamageWall && willAttachToWall && canAttach) {
      AttachToObject(wall.gameObject);
    }

    return canDamageWall;
  }

  protected virtual void AttachToObject(GameObject parentGO) {
    // The first attach wins; later hits while attached are ignored.
    if (!hasAttached && parentGO != null) {
      hasAttached = true;
      canAttach = false;

      // Kinematic with collisions off, the projectile rides on its new parent and reports no
      // further hits.
      rigidbody.isKinematic = true;
      rigidbody.detectCollisions = false;

      transform.position = lastPosition;
      transform.rotation = lastRotation;
      transform.parent = parentGO.transform;
    }
  }

  protected virtual void DetachFromParent() {
    if (hasAttached) {
      hasAttached = false;
      // After detaching, canAttach stays false until Attachable is invoked again, as Reset does.
      canAttach = false;

      rigidbody.isKinematic = false;
      rigidbody.detectCollisions = true;

      transform.parent = null;
    }
  }

  public override void DestroyWeapon() {
    if (!isDestroyed) {
      DetachFromParent();
    }

    base.DestroyWeapon();
  }

  private void Attachable() {
    canAttach = true;
  }
}
