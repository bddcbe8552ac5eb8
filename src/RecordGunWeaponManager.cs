/*
 * Runs a touch-driven turntable launcher. A touch start places the launcher near the finger, aimed
 * at the nearest boss's head, and slides the held record onto the turntable, where it spins and
 * plays looping music. Dragging turns the launcher away from the finger, and release or auto-fire
 * launches the spinning record, after which the next record is moved up. holderWeapon and
 * shooterWeapon pass one record between them, isMovingRecord blocks firing during the 0.2 second
 * move, and Update fades the music in or out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Record gun weapon manager.
/// </summary>
public class RecordGunWeaponManager : WeaponManager {

  public GameObject recordNeedle;
  public Transform discSpotHolder;
  public Transform discSpotShooter;
  public AudioClip recordMusic;
  public float touchDistanceOffset;
  public Vector3 recoilOrigin = Vector3.zero;

  /// <summary>
  /// These are the upper bounds of the per-level cooldown range; the lower bounds come from
  /// coolDownAutoFire, and both are indexed by weaponLevel.
  /// </summary>
  public float[] coolDownAutoFireMax = new float[2];
  
  // the held record
  private RecordGunWeaponScript holderWeapon;
  // the record currently in play;
  private RecordGunWeaponScript shooterWeapon;
  /// <summary>
  /// True while a record slides from the holder spot to the shooter spot; firing and further moves
  /// wait until it clears.
  /// </summary>
  private bool isMovingRecord;

  private AudioSource recordMusicSource;
  /// <summary>
  /// At most one fade runs at a time, because FadeInMusic and FadeOutMusic each clear the other
  /// flag.
  /// </summary>
  private bool fadingIn;
  private bool fadingOut;
  public float fadeTimeMultiplier = 0.5f;
  
  protected override void OnDestroy() {
    base.OnDestroy();

    Destroy(recordMusicSource);
  }

  protected override void Update() {
    base.Update();

    if (fadingIn) {
      if (recordMusicSource != null) {
        // The volume moves by fadeTimeMultiplier per second, so at 0.5 a full fade from 0 to 1
        // takes 2 seconds.
        float currVolume = recordMusicSource.volume + fadeTimeMultiplier * Time.deltaTime;

        if (currVolume >= 1.0f) {
          recordMusicSource.volume = 1.0f;
          fadingIn = false;
        }
        else {
          recordMusicSource.volume = currVolume;
        }
      }
    }
    else if (fadingOut) {
      if (recordMusicSource != null) {
        float currVolume = recordMusicSource.volume - fadeTimeMultiplier * Time.deltaTime;

        if (currVolume <= 0.0f) {
          recordMusicSource.volume = 0.0f;
          fadingOut = false;
          // Pausing at zero volume lets PlayMusic or FadeInMusic resume the track later with
          // UnPause.
          PauseMusic();
        }
        else {
          recordMusicSource.volume = currVolume;
        }
      }
    }
  }

  /// <summary>
  /// Raises the touch action event.
  /// </summary>
  /// <param name="touchedObject">Touched object.</param>
  /// <param name="touchIndex">Touch index.</param>
  /// <param name="touchType">Touch type.</param>
  /// <param name="position">Position.</param>
  public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position) {
    bool canShoot = false;
    bool isAutoFire = false;

    if (touchType == TouchType.Began) {
      // Started on every touch start; MoveWeapon does nothing while a record is moving or one is
      // already on the turntable.
      StartCoroutine(MoveWeapon());

      // place the gun / angle it
      Vector3 touchPosition = position;
      touchPosition.z = 0.0f;

      Vector3 directionToBoss = Vector3.zero;
      BossScript closestBoss =
          Singleton<BossController>.instance.GetClosestBoss(touchPosition);
      // With no boss the direction stays zero, so the launcher sits right at the touch point.
      if (closestBoss != null) {
        directionToBoss = (closestBoss.head.transform.position - touchPosition).normalized;
        directionToBoss.z = 0.0f;
      }

      touchPosition.z = 0.1f;
      // For example, a touch at (0,0) with the head straight up and an offset of 1 puts the
      // launcher at (0,1,0.1).
      transform.position = touchPosition + directionToBoss * touchDistanceOffset;
      RotateLauncher(directionToBoss);

      autoFireTimer = coolDownInitialAutoFire;
      // Moved touches aim relative to this saved placement point.
      recoilOrigin = transform.position;

      // music handling
      if (shooterWeapon != null && !isMovingRecord) {
        FadeInMusic();
      }
    }
    else if (touchType == TouchType.Moved) {
      // get direction vector from lastTapped location to place on weapon attempt
      // recoil weapon is east
      Vector3 recoilPos = position;
      recoilPos.z = recoilOrigin.z;
      // The vector points from the finger back toward the origin, so the launcher faces away from
      // the drag: dragging left aims right.
      Vector3 recoilVector = (recoilOrigin - recoilPos);
      recoilVector.z = 0.0f;

      RotateLauncher(recoilVector);

      // Auto-fire waits for autoFireTimer, reset to coolDownInitialAutoFire at touch start, to
      // reach zero.
      if (canAutoFire && autoFireTimer <= 0.0f) {
        canShoot = true;
        isAutoFire = true;
      }
    }
    // only applicable for single shot weapons.
    else if (touchType == TouchType.Ended) {
      if (canSingleFire) {
        // place the gun
        canShoot = true;
      }

      // music handling
      FadeOutMusic();
    }

    if (canShoot && coolDownTimer <= 0.0f) {
      // Each shot draws a fresh cooldown between the level's minimum and maximum.
      coolDownTimer = GetCoolDownTime();

      // get direction vector from lastTapped location to place on weapon attempt
      // towards is weapon firing direction.
      Vector3 targetDirection = transform.position - position;
      // This is the same pull-back direction used for aiming. Normalizing it makes the launch
      // speed depend only on the force settings.
      targetDirection.z = 0.0f;
      targetDirection = targetDirection.normalized;
      
      // do the actual firing of ammo
      FireRecord(targetDirection, isAutoFire);
    }

    if (touchType == TouchType.Ended) {
      // The launcher is parked off screen after release until the next touch places it.
      transform.position = GameConstants.POS_OFF_SCREEN;
    }
  }

  /// <summary>
  /// Creates the holder weapon.
  /// </summary>
  /// <returns>The holder weapon.</returns>
  private RecordGunWeaponScript CreateHolderWeapon() {
    // Only creates a record when none is held, so repeated calls keep at most one waiting record.
    if (holderWeapon == null) {
      WeaponScript iWeaponScript = CreateWeapon(discSpotHolder.position, transform.rotation) as WeaponScript;
      
      if (iWeaponScript != null) {
        iWeaponScript.transform.parent = transform;
        iWeaponScript.transform.position = discSpotHolder.position;
        holderWeapon = iWeaponScript.GetComponent<RecordGunWeaponScript>();
      }
    }

    return holderWeapon;
  }

  private float GetCoolDownTime() {
    return Random.Range(coolDownAutoFire[weaponLevel], coolDownAutoFireMax[weaponLevel]);
  }

  /// <summary>
  /// Moves the weapon coroutine.
  /// </summary>
  /// <returns>The weapon.</returns>
  private IEnumerator MoveWeapon() {
    if (!isMovingRecord) {
      if (holderWeapon == null) {
        CreateHolderWeapon();
      }

      if (holderWeapon != null && shooterWeapon == null) {
        isMovingRecord = true;

        float moveTime = 0.2f;
        
        // Lowered 0.01 in z so it sits apart from the new holder record created at the same spot.
        holderWeapon.gameObject.transform.position = new Vector3(discSpotHolder.position.x, discSpotHolder.position.y,
                                                               discSpotHolder.position.z - 0.01f);
        Utils.MoveTo(holderWeapon.gameObject, discSpotShooter.localPosition, moveTime);
        
        
        // The handoff happens before the wait, so a new holder record appears at once; FireRecord
        // still refuses shooterWeapon until isMovingRecord clears.
        shooterWeapon = holderWeapon;
        holderWeapon = null;
        CreateHolderWeapon();
        
        yield return new WaitForSeconds(moveTime);
        shooterWeapon.StartRotating();
        
        isMovingRecord = false;
        
        // The needle is at 45 degrees while a record plays; FireRecord swings it to 90 when the
        // record leaves.
        recordNeedle.transform.localRotation = Quaternion.Euler(0, 0, 45);
        
        PlayMusic();
      }
    }
  }

  /// <summary>
  /// Fires the weapon based on aim vector and canShoot condition.
  /// </summary>
  /// <param name="aimVector">Aim vector.</param>
  /// <param name="isAutoFire">If set to <c>true</c> is auto fire.</param>
  protected virtual WeaponScript FireRecord(Vector3 aimVector, bool isAutoFire) {
    WeaponScript returnedWeapon = null;

    // Nothing is launched mid-move or from an empty turntable, but MoveWeapon still runs below to
    // load the next record.
    if (shooterWeapon != null && !isMovingRecord) {
      returnedWeapon = shooterWeapon.GetComponent<WeaponScript>();
      
      Vector3 putPosition = discSpotShooter.transform.position;
      putPosition.z = 0.1f;
      Rigidbody rigidBody = shooterWeapon.GetComponent<Rigidbody>();
      
      // Without a Rigidbody the record stays on the turntable and shooterWeapon is not cleared.
      if (rigidBody != null) {
        shooterWeapon.transform.parent = null;
        
        // reposition spinning disc to the needle area.
        shooterWeapon.transform.position = putPosition;
        
        rigidBody.isKinematic = false;
        shooterWeapon = null;
        
        Vector3 forceDirection = aimVector;

        // VelocityChange ignores mass. For example, minimumLaunchForce 10 times
        // launchForceMultiplier 2 sets a speed of 20 along the unit aim vector.
        rigidBody.AddForce(minimumLaunchForce * launchForceMultiplier * forceDirection, ForceMode.VelocityChange);

        recordNeedle.transform.localRotation = Quaternion.Euler(0, 0, 90);

        PauseMusic();
      }
    }
    
    StartCoroutine(MoveWeapon());
    
    return returnedWeapon;
  }
  
  /// <summary>
  /// Rotates the launcher to face the given direction.
  /// </summary>
  /// <param name="direction">Direction.</param>
  protected virtual void RotateLauncher(Vector3 direction) {
    Quaternion launchRotation = Quaternion.LookRotation(direction, Vector3.back);
    // Zeroing x and y leaves only the z and w parts, so the launcher turns about z only and stays
    // in the 2D plane.
    launchRotation.x = 0;
    launchRotation.y = 0;

    gameObject.transform.rotation = launchRotation;
  }

  private void PlayMusic() {
    // The first play creates a looping source; later calls resume the paused one, so the song
    // continues where it stopped.
    if (recordMusicSource == null) {
      recordMusicSource = AudioController.instance.PlaySound(recordMusic);
      recordMusicSource.loop = true;
    }
    else {
      recordMusicSource.UnPause();
    }
  }

  private void PauseMusic() {
    if (recordMusicSource != null) {
      recordMusicSource.Pause();
    }
  }

  private void FadeInMusic() {
    if (recordMusicSource != null) {
      if (fadingOut) {
        fadingOut = false;
      }

      fadingIn = true;
      // UnPause covers the case where a finished fade-out paused the source.
      recordMusicSource.UnPause();
    }
    else {
      // With no source yet, playback starts directly without a fade.
      PlayMusic();
    }
  }

  private void FadeOutMusic() {
    if (recordMusicSource != null) {
      if (fadingIn) {
        fadingIn = false;
      }

      // Only the flag is set here; Update lowers the volume and pauses the source once it reaches
      // zero.
      fadingOut = true;
    }
  }
}
