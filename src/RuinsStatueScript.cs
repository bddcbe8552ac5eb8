/*
 * Runs a statue whose eyes glow 10 to 14 s after dimming. While they glow, touches fire eye
 * weapons at the nearest boss's head, at most one per coolDownTime. The first touch starts a
 * shootTime countdown, and when it expires Update dims the eyes, which schedules the next glow.
 * canTouch, coolDownTimer and shootTimer are shared by the touch handler, Update and the glow
 * coroutines.
 */
using UnityEngine;
using System.Collections;

public class RuinsStatueScript : MonoBehaviour {
    public TouchableObject statueTouchObject;
    public float coolDownTime = 0.5f;
    public float shootTime = 5f;
    public GameObject statueEyePosition1;
    public GameObject statueEyePosition2;
    public GameObject eyePSPrefab;
    public GameObject eyeWeaponPrefab;
    bool canTouch;
    public float launchForce;

    float coolDownTimer;
    float shootTimer;

    // Use this for initialization
    void Start() {
        statueTouchObject.touchEventDelegate += Touched;
        // The particle systems are parented to the eye objects, so activating or deactivating an
        // eye shows or hides its effect too.
        CreatePS(eyePSPrefab, statueEyePosition1.transform);
        CreatePS(eyePSPrefab, statueEyePosition2.transform);
        DimEyes();

        StartCoroutine(SetEyesToGlow());
    }

    // Update is called once per frame
    void Update() {
        if (coolDownTimer > 0) {
            coolDownTimer -= Time.deltaTime;
        }
        // shootTimer counts down only after a touch sets it; reaching zero dims the eyes once per
        // shooting window.
        if (shootTimer > 0) {
            shootTimer -= Time.deltaTime;
            if (shootTimer <= 0) {
                DimEyes();
            }
        }
    }

    void Destroy() {
        statueTouchObject.touchEventDelegate -= Touched;
    }


    public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition) {
        if (iTouchType == TouchType.Began && canTouch) {
            ShootEyes();
        }

    }

    IEnumerator SetEyesToGlow() {
        yield return new WaitForSeconds(UnityEngine.Random.Range(10, 15));
        GlowEyes();
    }


    void GlowEyes() {
        AudioController.instance.PlayUISound(SoundEnum.soundStage5Feature1_1);

        canTouch = true;
        statueEyePosition1.SetActive(true);
        statueEyePosition2.SetActive(true);
        coolDownTimer = 0;
    }

    void DimEyes() {
        canTouch = false;
        statueEyePosition1.SetActive(false);
        statueEyePosition2.SetActive(false);
        StartCoroutine(SetEyesToGlow());
    }

    void ShootEyes() {
        // Only the first touch of a window sets the timer; later touches do not extend it.
        if (shootTimer <= 0) {
            shootTimer = shootTime;
        }
       
        // coolDownTimer throttles shots; GlowEyes zeroes it so the first touch fires at once.
        if (coolDownTimer <= 0) {
            var newWeapon = Instantiate(eyeWeaponPrefab, new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.identity);
            newWeapon.SetActive(true);
            WeaponScript ws = null;
            if (newWeapon != null) {
                ws = newWeapon.GetComponent<WeaponScript>();
                if (ws != null) {
                    AudioController.instance.PlayUISound(SoundEnum.soundStage5Feature1_2);

                    ws.InitWeapon(0);
                    Singleton<WeaponController>.instance.RegisterWeapon(newWeapon);
                    ws.transform.parent = null;
                    var closestBoss = Singleton<BossController>.instance.GetClosestBoss(gameObject.transform.position);
                    // With no boss the target is world point (0, -1, 0). The direction is
                    // flattened to x-y and normalised, so launchForce alone sets the speed: a
                    // target 3 right and 4 down with launchForce 10 gives velocity (6, -8, 0).
                    var position = Vector3.down;
                    if (closestBoss != null) {
                        position = closestBoss.head.transform.position;
                    }
                    var dir = position - newWeapon.transform.position;
                    dir.z = 0;
                    dir.Normalize();
                    var rigidBody = ws.GetComponent<Rigidbody>();
                    if (rigidBody != null) {
                        var force = dir * launchForce;
                        rigidBody.AddForce(force, ForceMode.VelocityChange);
                    }
                    coolDownTimer = coolDownTime;
                }
                else {
                    Debug.LogError("Unable to find WeaponScript in <" + newWeapon + ">");
                }
            }
        }
    }
    void CreatePS(GameObject PSPrefab, Transform parent) {
        if (PSPrefab != null) {
            // The prefab is activated just long enough to spawn an active copy, then deactivated
            // again.
            PSPrefab.SetActive(true);
            var goPS = Singleton<StageController>.instance.CreateManagedPS(PSPrefab, parent.position, Quaternion.identity);
            goPS.transform.parent = parent;
            PSPrefab.SetActive(false);
        }
    }
}
