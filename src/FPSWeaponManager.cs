/*
 * Base class for first-person weapons. It keeps the launcher near an origin offset from the FPS
 * camera, tilts and slides it toward touches, and fires from the muzzle under a cooldown.
 * TouchAction sets touchedThisFrame, and LateUpdate reads and clears it, so the drift back to the
 * origin only runs on frames with no touch. Select and Reselect enable the weapon and place it at
 * the camera plus the origin; Deselect disables it and parks it off screen. Points move between
 * the FPS camera and Camera.main by way of screen space.
 */
using UnityEngine;

public class FPSWeaponManager : WeaponManager
{
	public Transform muzzle;
	/// <summary>
	/// Offset from the FPS camera position where the launcher rests.
	/// </summary>
	public Vector3 originPosition = Vector3.zero;
	/// <summary>
	/// When set, Awake puts the origin at -orthographicSize, the bottom edge of the FPS camera's
	/// view relative to its centre.
	/// </summary>
	public bool setOriginToScreenEdge = true;
	public TranslationMode translationMode;
	/// <summary>
	/// xRatio is the fraction of the horizontal distance to the touch that the launcher follows;
	/// yRatio is the extra lift for every 90 degrees of tilt.
	/// </summary>
	public float xRatio = 0.5f;
	public float yRatio = 0.0f;
	public float speedTranslation = 5.0f;
	public float speedRotation = 5.0f;
	public bool updateOriginX;
	public bool restoreX = true;
	public bool restoreY = true;
	public bool restoreRot = true;
	public float recoilDistance = 0.2f;
	
	protected bool touchedThisFrame;

	public bool hideWeaponInMultiplayer = true;

	protected override void Awake()
	{
		base.Awake();
		if (setOriginToScreenEdge) {
			originPosition.y = -Singleton<FPSCamera>.instance.camera.orthographicSize;
		}
	}

	public override void SelectWeapon ()
	{
		base.SelectWeapon ();
		enabled = true;
		transform.position = Singleton<FPSCamera>.instance.cameraPos + originPosition;
	}

	public override void ReselectWeapon ()
	{
		base.ReselectWeapon ();
		enabled = true;
		transform.position = Singleton<FPSCamera>.instance.cameraPos + originPosition;
	}

	public override void DeselectWeapon ()
	{
		base.DeselectWeapon ();
		enabled = false;
		transform.position = GameConstants.POS_OFF_SCREEN;
	}

	protected virtual void LateUpdate()
	{
		// This relies on TouchAction running before LateUpdate in the same frame.
		if (!touchedThisFrame) {
        	UpdateLauncherPositionToOrigin();
			UpdateLauncherRotationToOrigin();
		}

		touchedThisFrame = false;
	}

	public override void TouchAction (TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 touchPosition)
	{
		if (!enabled) {
			return;
		}

		touchedThisFrame = true;

		bool isFireWeapon = false;
		bool isAutofire = false;

		// Began arms autoFireTimer with the initial delay, so a drag fires automatically only
		// after that delay has run down. Ended fires a single shot.
		if (touchType == TouchType.Began) {
			autoFireTimer = coolDownInitialAutoFire;
		} else if (touchType == TouchType.Moved) {
			if (canAutoFire && autoFireTimer <= 0.0f) {
				isFireWeapon = true;
				isAutofire = true;
			}
		} else if (touchType == TouchType.Ended && canSingleFire) {
			isFireWeapon = true;
		}
		
		// Makes the last touch x the new resting x, so the launcher stays under the finger after
		// release.
		if (updateOriginX) {
			originPosition.x = touchPosition.x;
		}
		UpdateLauncherPosition(touchPosition);
		UpdateLauncherRotation(touchPosition);

		if (isFireWeapon) {
			FireWeapon(touchPosition, isAutofire);
		}
	}

	protected virtual void UpdateLauncherRotation(Vector3 targetPosition)
	{
		// The touch is in main-camera world space; it goes through screen space into FPS-camera
		// world space, flattened to z = 0.
		targetPosition = Camera.main.WorldToScreenPoint(targetPosition);
		targetPosition = Singleton<FPSCamera>.instance.camera.ScreenToWorldPoint(targetPosition);
		targetPosition.z = 0f;

		// Zeroing the x and y parts keeps only the roll around z; Quaternion.Lerp normalizes the
		// result.
		Quaternion desiredRotation = Quaternion.LookRotation(targetPosition - transform.position, Vector3.back);
		desiredRotation.x = 0.0f;
		desiredRotation.y = 0.0f;
		transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * speedRotation);
	}

	protected virtual void UpdateLauncherRotationToOrigin()
	{
		if (restoreRot) {
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, Time.deltaTime * speedRotation);
		}
	}

	protected virtual void UpdateLauncherPosition(Vector3 targetPosition)
	{
		targetPosition = Camera.main.WorldToScreenPoint(targetPosition);
		targetPosition = Singleton<FPSCamera>.instance.camera.ScreenToWorldPoint(targetPosition);
		targetPosition.z = 0f;

		Vector3 desiredPosition = originPosition;
		// Example: origin x 0, touch x 4 and xRatio 0.5 give a desired x of 2, or -2 in Inverted
		// mode. A tilt of 45 or 315 degrees adds yRatio * 0.5.
		desiredPosition.x += (targetPosition.x - originPosition.x) * xRatio;
		desiredPosition.x = translationMode == TranslationMode.Inverted ? desiredPosition.x * -1 : desiredPosition.x;
		desiredPosition.y += (yRatio*((transform.rotation.eulerAngles.z<=180) ? transform.rotation.eulerAngles.z : 360-transform.rotation.eulerAngles.z)/90); // to compensate translation during rotation to either side
		// Lerp by deltaTime * speed eases the launcher exponentially; a factor of 1 or more snaps
		// it to the target.
		transform.position = Vector3.Lerp(transform.position, desiredPosition, Time.deltaTime * speedTranslation);
	}
    
    protected virtual void UpdateLauncherPositionToOrigin()
    {
		// An axis whose restore flag is false keeps its current value.
		Vector3 desiredPosition = transform.position;
		if (restoreX) {
			desiredPosition.x = originPosition.x;
		}
		if( restoreY) {
			desiredPosition.y = originPosition.y;
       }
       transform.position = Vector3.Lerp(transform.position, desiredPosition, Time.deltaTime * speedTranslation);
	}
	
	protected virtual void FireWeapon(Vector3 targetPosition, bool isAutoFire)
	{
		if (coolDownTimer > 0)
		{
			return;
		}
		
		// The muzzle is in FPS-camera space and is converted to main-camera world space, where
		// shots live.
		Vector3 weaponSpawnPoint = Singleton<FPSCamera>.instance.camera.WorldToScreenPoint(muzzle.position);
		weaponSpawnPoint = Camera.main.ScreenToWorldPoint(weaponSpawnPoint);
		WeaponScript weaponShot = CreateWeapon(weaponSpawnPoint, transform.rotation);
		if (weaponShot != null)
		{
			if (weaponShot is FPSWeaponScript)
			{
				(weaponShot as FPSWeaponScript).LaunchWeapon(weaponSpawnPoint, targetPosition);
			}
			
			// The cooldown is set only when a shot was created, and it is taken from the per-level
			// arrays at weaponLevel.
			coolDownTimer = isAutoFire ? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];
			
			FireWeaponAnimation();
		}
	}

	protected virtual void FireWeaponAnimation()
    {
		// Recoil pushes the launcher away from the muzzle by recoilDistance; LateUpdate or the
		// next touch eases it back.
		Vector3 dir = transform.position - muzzle.position;
		transform.position = transform.position + dir.normalized * recoilDistance;
	}

    public virtual void HideWeapon(){
		if (hideWeaponInMultiplayer) {
			// Disables every child renderer; nothing in this class turns them back on.
			Renderer[] rendArr = GetComponentsInChildren<Renderer>();
			for (int i = 0; i < rendArr.Length; i++) {
				rendArr[i].enabled = false;
			}
		}
	}
}
