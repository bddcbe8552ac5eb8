using UnityEngine;
using System.Collections;

/// <summary>
/// Poop on stick weapon manager.
/// </summary>
public class PoopOnStickWeaponManager : FPSWeaponManager {
  private bool isSmacking;
  public tk2dSprite weaponSprite;
  private bool isCancelable = true;
  private Vector3 startSmackPos = new Vector3(2f, -5f, 0f);
  public ParticleSystem smackPS1;
  
  protected override void Awake() {
    base.Awake();
  }
  
  protected override void OnDestroy() {
    base.OnDestroy();
  }

  protected override void LateUpdate() {
    // While smacking, the base late update is skipped so it does not move the weapon during the
    // coroutine's tweens.
    if (!isSmacking) {
      base.LateUpdate();
    }
  }

  /// <summary>
  /// Raises the touch action event.
  /// </summary>
  /// <param name="touchedObject">Touched object.</param>
  /// <param name="touchIndex">Touch index.</param>
  /// <param name="touchType">Touch type.</param>
  /// <param name="touchPosition">Touch position.</param>
  public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 touchPosition) {
    base.TouchAction(touchedObject, touchIndex, touchType, touchPosition);

    if (touchType == TouchType.Began) {
      Utils.ScaleTo(weaponSprite.gameObject, Vector3.one * 1.2f, 0.1f);
    }
  }
  
  protected override void FireWeapon(Vector3 targetPosition, bool isAutoFire) {
    // A manual smack runs only when no smack is playing, the previous one has reached its hit
    // frame, the cooldown is over and the call is not the auto-fire one; the coroutine calls back
    // with isAutoFire true to deal the damage.
    if (!isSmacking && isCancelable && coolDownTimer <= 0.0f && !isAutoFire) {
      // start smacking animation
      isSmacking = true;
      isCancelable = false;

      // stop smacking at target position until previous smack is complete
      StopCoroutine("AttackAtPosition");
      StartCoroutine("AttackAtPosition", targetPosition);
    }
    else if (isAutoFire) {
      // If isAutoFire is true, this must be called to resolve the damage on the boss.
      base.FireWeapon(targetPosition, false);
    }
  }

  /// <summary>
  /// Attacks at position.
  /// Responsible for the smacking animation.
  /// </summary>
  /// <returns>The at position.</returns>
  /// <param name="position">Position.</param>
  private IEnumerator AttackAtPosition(Vector3 position) {
    // move to start position (top right)
    Utils.MoveTo(gameObject, startSmackPos, 0.1f);
    Utils.RotateTo(gameObject, Vector3.forward * 80f, 0.1f);
    
    // Each wait matches the tween duration before it, so the next move starts from the finished
    // pose.
    yield return new WaitForSeconds(0.1f);
    
    Utils.MoveTo(gameObject, position + Vector3.down * 2.5f, 0.05f);
    Utils.RotateTo(gameObject, Vector3.zero, 0.05f);
    Utils.ScaleTo(weaponSprite.gameObject, Vector3.one * 0.9f, 0.05f);
    
    yield return new WaitForSeconds(0.05f);

    FireWeapon(muzzle.transform.position, true);
    smackPS1.Emit(5);
    
    Utils.ScaleTo(weaponSprite.gameObject, Vector3.one, 0.1f);
    
    // A new smack may be queued once the hit lands, but isSmacking stays true for another 0.2
    // seconds, so FireWeapon still refuses it until then.
    isCancelable = true;
    
    yield return new WaitForSeconds(0.2f);
    
    isSmacking = false;
  }
}
