/*
 * Runs a melee hammer that charges while dragged and then spins. During the charge the hammer is
 * rotated back toward upright and its image shakes with growing intensity. When the per-level
 * charging time runs out, the camera shakes, a repeating swing sound starts, flames turn on and
 * the hammer keeps turning. Boss hits during a spin use one particle effect for the first hits and
 * a second one after that. Ending the drag stops the sound, the shake and the flames.
 */
using UnityEngine;

public class BarrelHammerWeaponScript : MeleeWeaponScript {
    public GameObject flamePS;
    /// <summary>
    /// Indexed by weaponLevel, so with these defaults only levels 0 and 1 are valid.
    /// </summary>
    public float[] chargingTime = new float[] { 4f, 2f};
    public float[] spinnTime = new float[] { 75f, 100f };
    public GameObject weaponImage;
    private float currentChargingTime;
    private bool charging = true;
    private bool isShaking;
    private float shakeIntensity;
    private float totalShakeIntensity = 0.01f;
    private Vector3 currentShakeVector;
    public float camShakeMag = 0.5f, camShakeDuration = 0.5f;
    public GameObject onHitBossPs;
    public GameObject onHitBossPs2;
    private int numHits;
    public int numHitsBeforeNextPS;

    protected override void OnDragBegan() {
        base.OnDragBegan();
        charging = true;
        currentChargingTime = chargingTime[weaponLevel];
        isShaking = true;
        shakeIntensity = 0f;
        currentShakeVector = Vector3.zero;
    }

    protected override void OnDragMove() {
        float dt = Time.deltaTime;

        if(charging) {
            if (draggedRigidbody != null) {
                draggedRigidbody.rotation = Quaternion.Lerp(draggedRigidbody.rotation, Quaternion.identity, dt * correctionSpeed);
            }

            currentChargingTime -= dt;
            if(currentChargingTime <= 0f) {
                charging = false;
                // The hit counter restarts with each spin, so the second hit effect is only
                // reached within one spin.
                numHits = 0;
                CameraController.instance.ShakeCamera(camShakeMag, camShakeDuration);

                // Repeats every 0.5 s until OnDragEnded cancels it.
                InvokeRepeating("PlaySwingSound", 0f, 0.5f);
            }
        } else {
            if (flamePS != null) {
                flamePS.SetActive(true);
            }
            isShaking = false;
            StopShake();

            if (draggedRigidbody != null) {
                Quaternion targetRotation = draggedRigidbody.rotation;
                Vector3 euler = targetRotation.eulerAngles;
                // Each frame the target is 75 degrees below the current z angle, so the hammer
                // keeps turning for as long as the drag lasts.
                euler.z = euler.z - 75f;
                targetRotation.eulerAngles = euler;
                draggedRigidbody.rotation = Quaternion.Lerp(draggedRigidbody.rotation, targetRotation, dt * correctionSpeed);
            }
        }
    }

	private void PlaySwingSound()
	{
		AudioController.instance.PlaySound( SoundEnum.Swing1 );
	}

    protected override void OnDragEnded() {
        base.OnDragEnded();
		CancelInvoke( "PlaySwingSound" );
        isShaking = false;
        StopShake();
        if (flamePS != null) {
            flamePS.SetActive(false);
        }
    }

    protected override void Update() {
        base.Update();
        if (isBeingDragged) {
            if (isShaking) {
                // The previous offset is removed before the new one is added, so the image jitters
                // around its rest position instead of drifting.
                weaponImage.transform.position -= currentShakeVector;
                currentShakeVector = Random.insideUnitSphere * shakeIntensity;
                currentShakeVector.z = 0f;
                weaponImage.transform.position += currentShakeVector;

                // Adds 0.01 times the share of charge time still left. Example: at level 0 (4 s)
                // with 2 s left it adds 0.005 per frame, so growth slows toward the end of the
                // charge.
                shakeIntensity += currentChargingTime / chargingTime[weaponLevel] * totalShakeIntensity;
            }
            else {
                StopShake();
            }
        }
    }

    public void StopShake() {
        isShaking = false;
        // Removes only the last offset, which returns the image to rest; a second call just
        // removes a zero vector.
        weaponImage.transform.position -= currentShakeVector;
        currentShakeVector = Vector3.zero;
        shakeIntensity = 0f;
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
        numHits++;
        // Hits 1 to numHitsBeforeNextPS use onHitBossPs and later hits use onHitBossPs2; the count
        // keeps rising until the next charge completes.
        if (numHits <= numHitsBeforeNextPS) {
            Instantiate(onHitBossPs, position, Quaternion.identity);
        } else {
            Instantiate(onHitBossPs2, position, Quaternion.identity);
        }
        return base.AttackBoss(bodyPart, position);
    }
}
