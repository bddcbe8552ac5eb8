/*
 * Makes a stage car react in three ways. A body-part hit sways the car and its vines, with a 3 s
 * lockout. A touch honks and turns the headlights off for 1 s, sometimes dropping coins. Every
 * sixth taser hit records objective progress and runs a looping alarm with flashing headlights.
 * canTouchCar blocks touches and taser counting while the honk or the alarm runs.
 */
using UnityEngine;
using System.Collections;

public class Stage6Car : MonoBehaviour {
    public TouchableObject carTouchObject;
    public GameObject carHeadlights;
    public AudioClip carHonkSound;
    public AudioClip carAlarm;
    public SinRotateScript carRotateScript;
    public SinRotateScript vinesRotateScript;
    public GameObject carElectrocutedHitPS;
    public Transform carHitPosition;

    AudioSource alarmClip;
    int taserHitCounter;

    float alarmTime = 0.25f;
    float alarmCount = 20f;
    int taserHitCount = 6;
    float rotationAngle = 2;
    float rotationTime = 1;
    bool canTouchCar = true;
    bool canMoveCar = true;
    // Use this for initialization
    void Start() {
        carTouchObject.touchEventDelegate += Touched;
    }

    void Destroy() {
        carTouchObject.touchEventDelegate -= Touched;
    }

    public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition) {
        if (iTouchType == TouchType.Began && canTouchCar) {
            StartCoroutine(CarTouched());
        }
    }

    void OnTriggerEnter(Collider other) {
        // Body-part contacts are handled first; taser hits are counted only when no honk or alarm
        // sequence is running.
        if (canMoveCar && other.gameObject.tag == GameConstants.TAG_BODY_PART) {
            canMoveCar = false;
            StartCoroutine(RotateCar());
        }
        else if (canTouchCar) {
            var weaponScript = other.gameObject.GetComponent<WeaponScript>();
            if (weaponScript != null) {
                if (weaponScript.weaponID == WeaponID.Taser) {
                    // The counter resets when it reaches taserHitCount, so with 6 the 6th, 12th
                    // and 18th taser hits trigger the alarm.
                    if (++taserHitCounter == taserHitCount) {
                        taserHitCounter = 0;
                        Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objTaserCarAlarm, 1);
                        StartCoroutine(ElectrocuteCar());
                    }
                }
            }
        }
    }

    IEnumerator RotateCar() {
        canMoveCar = false;
        carRotateScript.DoSinRotate();
        vinesRotateScript.DoSinRotate();
        yield return new WaitForSeconds(3);
        canMoveCar = true;
    }
    IEnumerator CarTouched() {
        canTouchCar = false;
        AudioController.instance.PlaySound(carHonkSound);
        carHeadlights.gameObject.SetActive(false);
        // Random.value below 0.1 gives a 10% chance of dropping 3 coins per honk.
        if(UnityEngine.Random.value < 0.1f) {
            Singleton<StageController>.instance.DropCoins(3, carHeadlights.transform.position);
        }
        yield return new WaitForSeconds(1f);
        carHeadlights.gameObject.SetActive(true);
        canTouchCar = true;
    }

    IEnumerator ElectrocuteCar() {
        canTouchCar = false;
        alarmClip = AudioController.instance.PlaySound(carAlarm);
        if (alarmClip != null) {
            alarmClip.loop = true;
        }
        Singleton<StageController>.instance.CreateManagedPS(carElectrocutedHitPS, carHitPosition.position, Quaternion.identity);
        // Toggles the headlights alarmCount times, alarmTime apart: 20 toggles of 0.25 s last 5 s,
        // and an even count leaves the lights as they started.
        for (int i = 0; i < alarmCount; ++i) {
            carHeadlights.SetActive(!carHeadlights.activeSelf);
            yield return new WaitForSeconds(alarmTime);
        }
        if (alarmClip != null) {
            alarmClip.Stop();
        }
        canTouchCar = true;
    }
}
